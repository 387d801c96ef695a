/*
 * References to a message text and an OK button, with no behavior here.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Bowling.GUI
{
    public class PopupMinLevel : IPopup
    {

        public Text txt;
        public Button btnOk;
    }
}
