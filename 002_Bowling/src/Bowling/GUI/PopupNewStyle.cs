/*
 * Holds one text and one button, and nothing else happens here.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupNewStyle : IPopup
    {

        public Text txt;
        public Button btn;
    }
}
