/*
 * Toggles the popup header in SetText: a non-empty head text shows HeadObj and hides Top, while
 * empty or null text does the reverse, so head.text must be set first.
 */
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class PopupTech : IPopup
    {
        public Button btn;
        public Text txt;
        public Text head;
        public GameObject HeadObj;
        public GameObject Top;

        public PopupTech() { }

        public void SetText()
        {
            if (!string.IsNullOrEmpty(head.text))
            {
                Top.SetActive(false);
                HeadObj.SetActive(true);
            }
            else
            {
                Top.SetActive(true);
                HeadObj.SetActive(false);
            }
        }
    }
}
