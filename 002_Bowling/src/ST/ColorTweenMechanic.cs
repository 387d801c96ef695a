using System;
using UnityEngine;
using UnityEngine.UI;

namespace ST
{
	/// <summary>
	/// Changes the colour of the target's Graphic from _from to _to.
	/// </summary>
	[Serializable]
	public class ColorTweenMechanic : ValueTweenMechanic<Color>
	{
		[SerializeField]
		private Color _from = Color.white;
		[SerializeField]
		private Color _to = Color.white;

		private Graphic _graphic;

		protected override Color Value { get { return _graphic.color; } set { _graphic.color = value; } }

		protected override void Init()
		{
			_graphic = workingTarget.GetComponent<Graphic>();
			base.Init();
		}

		protected override void ApplyProgress(float progress)
		{
			Value = Color.Lerp(_from, _to, progress);
		}
	}
}
