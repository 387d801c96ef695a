using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Sets the target active (or, with _enable false, inactive) once the progress reaches 1, and
	/// back before that.
	/// </summary>
	[Serializable]
	public class EnableTweenMechanic : ValueTweenMechanic<bool>
	{
		[SerializeField]
		private bool _enable = true;

		protected override bool Value { get { return workingTarget.gameObject.activeSelf; } set { workingTarget.gameObject.SetActive(value); } }

		protected override void ApplyProgress(float progress)
		{
			Value = progress >= 1f ? _enable : !_enable;
		}
	}
}
