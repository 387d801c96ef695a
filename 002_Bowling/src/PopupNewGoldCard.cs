/*
 * Popup component exposing a single button and no other members.
 */
using Bowling.GUI;
using UnityEngine.UI;

public class PopupNewGoldCard : IPopup
{
    public Button btn;
}
