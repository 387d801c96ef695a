/*
 * Sets the room price text and switches the label width between 280 and 186, keeping its height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class HTHRoomPriceLabel : MonoBehaviour
    {
        [SerializeField]
        private Text _label;

        /// <summary>
        /// The text is set only when a label is assigned.
        /// </summary>
        public void SetPrice(string price)
        {
            if (_label != null)
            { _label.text = price; }
        }

        [EditorMiniButton]
        public void SwitchToNormal()
        {
            Vector2 size = _label.rectTransform.sizeDelta;
            size.x = 280f;
            _label.rectTransform.sizeDelta = size;
        }

        [EditorMiniButton]
        public void SwitchToPro()
        {
            Vector2 size = _label.rectTransform.sizeDelta;
            size.x = 186f;
            _label.rectTransform.sizeDelta = size;
        }
    }
}
