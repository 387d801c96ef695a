/*
 * Holds references to a button, a text, and silver and gold images, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupBoughtCards : IPopup
    {

        public Button btn;
        public Text txt;
        public Image Silver;
        public Image Gold;
    }
}
