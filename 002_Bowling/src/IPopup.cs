/*
 * Base MonoBehaviour for these popups, carrying a close callback and a Show flag.
 */
using UnityEngine;
using System;

public class IPopup : MonoBehaviour
{
    public Action closeAction;
    public bool Show ;
}
