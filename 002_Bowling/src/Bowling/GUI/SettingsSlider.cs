/*
 * Turns a UI Slider into a two-state on/off switch that tints its on and off labels. SetValue
 * snaps any value to 0 or 1, colouring the matching side active and the other inactive. User moves
 * of the slider go through HandleSliderValueChanged, which snaps the value and then raises
 * OnSliderValueChanged. The slider listener exists only while the component is enabled.
 */
using System;

namespace Bowling.GUI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class SettingsSlider : MonoBehaviour
	{
		public Slider slider;

		public Text onf;
		public Text off;

		public Color32 active   = new Color32(255,208,79,255);
		public Color32 inactive = new Color32(161,161,161,255);

		private MaskableGraphic[] _onGraphics;
		private MaskableGraphic[] _offGraphics;

		event Action<float> _onSliderValueChanged;

		public event Action<float> OnSliderValueChanged
		{
			add
			{
				_onSliderValueChanged += value;
			}
			remove
			{
				_onSliderValueChanged -= value;
			}
		}

		void OnEnable ()
		{
			slider.onValueChanged.AddListener(HandleSliderValueChanged);
		}

		void OnDisable ()
		{
			slider.onValueChanged.RemoveListener(HandleSliderValueChanged);
		}

		public void Switch()
		{
			SetValue(1 - slider.value);
		}

		public void Set()
		{
			Switch ();
		}

		/// <summary>
		/// 0.7 truncates to 0 and shows off; only values whose truncation is nonzero, such as 1,
		/// show on.
		/// </summary>
		public void SetValue (float v)
		{
			TryFillGraphics ();

			int val = (int)v;

			if (val == 0)
			{
				slider.value = 0;
				Redraw (_onGraphics, inactive);
				Redraw (_offGraphics, active);
			}
			else
			{
				slider.value = 1;
				Redraw (_onGraphics, active);
				Redraw (_offGraphics, inactive);
			}
		}

		void Redraw (MaskableGraphic[] elements, Color color)
		{
			for (int i = 0, c = elements.Length; i < c; i++)
			{
				elements [i].color = color;
			}
		}

		/// <summary>
		/// Subscribers get slider.value after snapping, not the raw argument, so they see only 0 or
		/// 1.
		/// </summary>
		void HandleSliderValueChanged (float value)
		{
			SetValue (value);

			if (_onSliderValueChanged != null)
			{
				_onSliderValueChanged (slider.value);
			}
		}

		/// <summary>
		/// Builds each colour list once: the label alone, or the label plus its first child's Image
		/// when there is one.
		/// </summary>
		void TryFillGraphics ()
		{
			if (_onGraphics == null)
			{
				int n = 1;
				Image img = null;

				if (onf.transform.childCount > 0)
				{
					img = onf.transform.GetChild (0).GetComponent<Image> ();

					if (img != null)
					{
						n = 2;
					}
				}

				_onGraphics = new MaskableGraphic[n];
				_onGraphics [0] = onf;


				if (n > 1)
				{
					_onGraphics [1] = img;
				}
			}

			if (_offGraphics == null)
			{
				int n = 1;
				Image img = null;

				if (off.transform.childCount > 0)
				{
					img = off.transform.GetChild (0).GetComponent<Image> ();

					if (img != null)
					{
						n = 2;
					}
				}
				
				_offGraphics = new MaskableGraphic[n];
				_offGraphics [0] = off;

				if (n > 1)
				{
					_offGraphics [1] = img;
				}
			}
		}
	}
}
