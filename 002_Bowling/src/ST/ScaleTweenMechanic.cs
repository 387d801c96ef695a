using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Scales the target from _from to _to; Relatively multiplies the scale it had at init.
	/// </summary>
	[Serializable]
	public class ScaleTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector3 _from = Vector3.one;
		[SerializeField]
		private Vector3 _to = Vector3.one;

		private Vector3 _initial;

		protected override void Init()
		{
			_initial = workingTarget.localScale;
		}

		protected override void ResetInternalState()
		{
			workingTarget.localScale = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			Vector3 value = Vector3.Lerp(_from, _to, progress);
			workingTarget.localScale = _changeType == ChangeType.Relatively ? Vector3.Scale(_initial, value) : value;
		}
	}
}
