/*
 * References to yes/no buttons, a text, and silver and gold images, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;


namespace Bowling.GUI
{
    public class PopupExpiredCard : IPopup
    {

        public Button btnYes;
        public Button btnNo;
        public Text txt;
        public Image Silver;
        public Image Gold;
    }
}
