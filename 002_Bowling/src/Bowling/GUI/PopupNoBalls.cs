/*
 * Holds one button and one text for the popup, and defines no methods.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupNoBalls : IPopup
    {

        public Button btn;
        public Text txt;


    }
}
