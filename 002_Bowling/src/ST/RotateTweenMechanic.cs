using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Turns the target's local euler angles from _from to _to; Relatively adds both to the angles
	/// it had at init.
	/// </summary>
	[Serializable]
	public class RotateTweenMechanic : ValueTweenMechanic<Vector3>
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector3 _from = Vector3.zero;
		[SerializeField]
		private Vector3 _to = Vector3.zero;

		protected override Vector3 Value { get { return workingTarget.localEulerAngles; } set { workingTarget.localEulerAngles = value; } }

		protected override void ApplyProgress(float progress)
		{
			Vector3 value = Vector3.Lerp(_from, _to, progress);
			Value = _changeType == ChangeType.Relatively ? _initial + value : value;
		}
	}
}
