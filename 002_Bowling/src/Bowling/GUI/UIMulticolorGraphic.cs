/*
 * Recolors an optional Image and Text using color data looked up by a color type. ChangeColor
 * fetches the entry, returns early if its IsValid check fails, and otherwise applies the image and
 * text colors to whichever of the two references is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class UIMulticolorGraphic : MonoBehaviour
    {
        [SerializeField]
        private UIMulticolorData _data;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private Text _label;

        public void ChangeColor(UIMulticolorData.ColorType type)
        {
            var colorData = _data.GetColorDataForType(type);
            if (!colorData.IsValid())
            {
                return;
            }

            if (_image != null)
            {
                _image.color = colorData.ImageColor;
            }

            if (_label != null)
            {
                _label.color = colorData.TextColor;
            }
        }
    }
}
