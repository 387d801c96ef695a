/*
 * References to one button and one text, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupNewLevel : IPopup
    {

        public Button btn;
        public Text txt;
    }
}
