/*
 * Popup component exposing a single button, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupClean : IPopup
    {

        public Button btn;
    }
}
