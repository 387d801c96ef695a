/*
 * Color components: red, green, blue, alpha, hue, saturation and value.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value,
    }
}
