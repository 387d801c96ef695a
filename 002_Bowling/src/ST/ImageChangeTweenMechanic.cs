using System;
using UnityEngine;
using UnityEngine.UI;

namespace ST
{
	/// <summary>
	/// Shows _sprites on the target's Image one after another over the progress, the last one at 1.
	/// </summary>
	[Serializable]
	public class ImageChangeTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private Sprite[] _sprites = new Sprite[0];

		private Image _image;
		private Sprite _initial;

		protected override void Init()
		{
			_image = workingTarget.GetComponent<Image>();
			_initial = _image.sprite;
		}

		protected override void ResetInternalState()
		{
			_image.sprite = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			if (_sprites.Length == 0)
				return;
			_image.sprite = _sprites[Mathf.Min((int)(progress * _sprites.Length), _sprites.Length - 1)];
		}
	}
}
