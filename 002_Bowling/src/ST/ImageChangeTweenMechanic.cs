using System;
using UnityEngine;
using UnityEngine.UI;

namespace ST
{
	/// <summary>
	/// Shows _sprites on the target's Image one after another over the progress, the last one at 1.
	/// </summary>
	[Serializable]
	public class ImageChangeTweenMechanic : ValueTweenMechanic<Sprite>
	{
		[SerializeField]
		private Sprite[] _sprites = new Sprite[0];

		private Image _image;

		protected override Sprite Value { get { return _image.sprite; } set { _image.sprite = value; } }

		protected override void Init()
		{
			_image = workingTarget.GetComponent<Image>();
			base.Init();
		}

		protected override void ApplyProgress(float progress)
		{
			if (_sprites.Length == 0)
				return;
			Value = _sprites[Mathf.Min((int)(progress * _sprites.Length), _sprites.Length - 1)];
		}
	}
}
