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
	public class AlphaTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private float _from = 0f;
		[SerializeField]
		private float _to = 1f;

		private CanvasGroup _group;
		private Graphic _graphic;
		private float _initial;

		protected override void Init()
		{
			_group = workingTarget.GetComponent<CanvasGroup>();
			_graphic = workingTarget.GetComponent<Graphic>();
			_initial = GetAlpha();
		}

		protected override void ResetInternalState()
		{
			SetAlpha(_initial);
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			SetAlpha(Mathf.Lerp(_from, _to, progress));
		}

		private float GetAlpha()
		{
			if (_group != null)
				return _group.alpha;
			return _graphic != null ? _graphic.color.a : 1f;
		}

		private void SetAlpha(float alpha)
		{
			if (_group != null)
			{
				_group.alpha = alpha;
			}
			else if (_graphic != null)
			{
				Color color = _graphic.color;
				color.a = alpha;
				_graphic.color = color;
			}
		}
	}
}
