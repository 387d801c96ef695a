/*
 * Serializable pairing of a popup type with a showDontShow flag.
 */
using UnityEngine;

namespace Bowling.GUI
{
[System.Serializable]
public class PopupData
{
    public PopupType type;
    public bool showDontShow;
}
}
