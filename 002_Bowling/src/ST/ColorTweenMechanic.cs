using System;
using UnityEngine;
using UnityEngine.UI;

namespace ST
{
	/// <summary>
	/// Changes the colour of the target's Graphic from _from to _to.
	/// </summary>
	[Serializable]
	public class ColorTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private Color _from = Color.white;
		[SerializeField]
		private Color _to = Color.white;

		private Graphic _graphic;
		private Color _initial;

		protected override void Init()
		{
			_graphic = workingTarget.GetComponent<Graphic>();
			_initial = _graphic.color;
		}

		protected override void ResetInternalState()
		{
			_graphic.color = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			_graphic.color = Color.Lerp(_from, _to, progress);
		}
	}
}
