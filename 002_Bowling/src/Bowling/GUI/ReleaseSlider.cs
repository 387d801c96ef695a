/*
 * Groups a slider with its min, max and current value texts, and looks up the RadialSlider on that
 * slider on first use, reusing it once found.
 */
namespace Bowling.GUI
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class ReleaseSlider : MonoBehaviour
	{
		[HeaderAttribute("Slider Setting")]
		[SerializeField]
		public Slider slider;

		[SerializeField]
		public Text minValue;

		[SerializeField]
		public Text maxValue;

		public Text curValue;
		private RadialSlider _radialSlider;

		public RadialSlider radialSlider
		{
			get
			{				
				if (_radialSlider == null)
				{					
					_radialSlider = slider.GetComponent<RadialSlider>();					
				}
				return _radialSlider;
			}
		}
	}
}
