/*
 * Raw image that drives a motion-blur material: SetRotation rotates the image and, when blur is
 * on, sets a shift direction, while SetMotionBlur sets the sample count; both write to the image's
 * own material using shader property ids cached on first use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
	public class FreespinReelSlotImage : RawImage
	{
		private const float OFFSET = 10;
		private const int SAMPLES_COUNT = 10;

		private Vector2 _shift;
		private bool _useBlur;

		private Material _motionMaterial;

		private bool _propertyInited;

		private int _shiftXId;
		private int _shiftYId;
		private int _samplesId;

		private Material MotionMaterial
		{
			get
			{
				if (_motionMaterial == null)
				{
					_motionMaterial = material;
				}

				return _motionMaterial;
			}
		}

		public void SetMotionBlur(float percent)
		{
			if (_useBlur)
			{
				TryInitProperties();

				percent = Mathf.Clamp01(percent);
				// Samples grow with the percent, e.g. 0.35 gives 3, and stay at least 1 so 0 still
				// gives one sample.
				var samples = (int) (OFFSET*percent);
				samples = Mathf.Clamp(samples, 1, int.MaxValue);
				MotionMaterial.SetInt(_samplesId, samples);
			}
		}

		public void SetRotation(Vector3 rotation)
		{
			rectTransform.localRotation = Quaternion.Euler(rotation);

			if (_useBlur)
			{
				_shift = Vector2.zero;

				// A rotated image shifts diagonally by (-10, 10); an unrotated one only vertically
				// by (0, 10).
				if (rotation.z != 0)
				{
					_shift.x = -OFFSET;
					_shift.y = OFFSET;
				}
				else
				{
					_shift.y = OFFSET;
				}

				TryInitProperties();

				MotionMaterial.SetFloat(_shiftXId, _shift.x);
				MotionMaterial.SetFloat(_shiftYId, _shift.y);
			}
		}

		private void TryInitProperties()
		{
			if (!_propertyInited)
			{
				_shiftXId = Shader.PropertyToID("_ShiftX");
				_shiftYId = Shader.PropertyToID("_ShiftY");
				_samplesId = Shader.PropertyToID("_Samples");

				_propertyInited = true;
			}
		}
	}
}
