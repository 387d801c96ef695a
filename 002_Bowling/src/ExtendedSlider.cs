using UnityEngine.UI;

/// <summary>
/// The slider that drives a RadialSlider.
/// </summary>
public class ExtendedSlider : Slider
{
}
