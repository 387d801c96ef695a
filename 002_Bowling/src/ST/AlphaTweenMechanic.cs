using System;
using UnityEngine;
using UnityEngine.UI;

namespace ST
{
	/// <summary>
	/// Fades the target from _from to _to: its CanvasGroup's alpha if it has one, else its
	/// Graphic's colour alpha.
	/// </summary>
	[Serializable]
	public class AlphaTweenMechanic : ValueTweenMechanic<float>
	{
		[SerializeField]
		private float _from = 0f;
		[SerializeField]
		private float _to = 1f;

		private CanvasGroup _group;
		private Graphic _graphic;

		protected override void Init()
		{
			_group = workingTarget.GetComponent<CanvasGroup>();
			_graphic = workingTarget.GetComponent<Graphic>();
			base.Init();
		}

		protected override void ApplyProgress(float progress)
		{
			Value = Mathf.Lerp(_from, _to, progress);
		}

		protected override float Value
		{
			get
			{
				if (_group != null)
					return _group.alpha;
				return _graphic != null ? _graphic.color.a : 1f;
			}
			set
			{
				if (_group != null)
				{
					_group.alpha = value;
				}
				else if (_graphic != null)
				{
					Color color = _graphic.color;
					color.a = value;
					_graphic.color = color;
				}
			}
		}
	}
}
