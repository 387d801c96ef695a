using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Sets the target active (or, with _enable false, inactive) once the progress reaches 1, and
	/// back before that.
	/// </summary>
	[Serializable]
	public class EnableTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private bool _enable = true;

		private bool _initial;

		protected override void Init()
		{
			_initial = workingTarget.gameObject.activeSelf;
		}

		protected override void ResetInternalState()
		{
			workingTarget.gameObject.SetActive(_initial);
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			workingTarget.gameObject.SetActive(progress >= 1f ? _enable : !_enable);
		}
	}
}
