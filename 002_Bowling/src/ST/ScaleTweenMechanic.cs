using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Scales the target from _from to _to; Relatively multiplies the scale it had at init.
	/// </summary>
	[Serializable]
	public class ScaleTweenMechanic : ValueTweenMechanic<Vector3>
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector3 _from = Vector3.one;
		[SerializeField]
		private Vector3 _to = Vector3.one;

		protected override Vector3 Value { get { return workingTarget.localScale; } set { workingTarget.localScale = value; } }

		protected override void ApplyProgress(float progress)
		{
			Vector3 value = Vector3.Lerp(_from, _to, progress);
			Value = _changeType == ChangeType.Relatively ? Vector3.Scale(_initial, value) : value;
		}
	}
}
