using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Turns the target's local euler angles from _from to _to; Relatively adds both to the angles
	/// it had at init.
	/// </summary>
	[Serializable]
	public class RotateTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector3 _from = Vector3.zero;
		[SerializeField]
		private Vector3 _to = Vector3.zero;

		private Vector3 _initial;

		protected override void Init()
		{
			_initial = workingTarget.localEulerAngles;
		}

		protected override void ResetInternalState()
		{
			workingTarget.localEulerAngles = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			Vector3 value = Vector3.Lerp(_from, _to, progress);
			workingTarget.localEulerAngles = _changeType == ChangeType.Relatively ? _initial + value : value;
		}
	}
}
