/*
 * References to a text, yes and no buttons, and coin and chip objects.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupNoMoney : IPopup
    {

        public Text txt;
        public Button btnYes;
        public Button btnNo;
        public GameObject Coins;
        public GameObject Chips;
    }
}
