/*
 * References to yes and no buttons and a message text, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupLeaveMatch : IPopup
    {

        public Button btnYes;
        public Button btnNo;
        public Text txt;
    }
}
