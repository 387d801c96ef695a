/*
 * Holds a popup's button, text, selectable sprites and the image showing one.
 */
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class PopupUpdateStyle : IPopup
    {
        public Button btn;
        public Text txt;
        public Sprite[] styles;
        public Image style;
        public PopupUpdateStyle() { }

    }
}
