using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Moves the target's anchoredPosition from _from to _to; Relatively adds both to the position
	/// it had at init.
	/// </summary>
	[Serializable]
	public class MoveTweenMechanic : ValueTweenMechanic<Vector2>
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector2 _from = Vector2.zero;
		[SerializeField]
		private Vector2 _to = Vector2.zero;

		protected override Vector2 Value { get { return workingTarget.anchoredPosition; } set { workingTarget.anchoredPosition = value; } }

		protected override void ApplyProgress(float progress)
		{
			Vector2 value = Vector2.Lerp(_from, _to, progress);
			Value = _changeType == ChangeType.Relatively ? _initial + value : value;
		}
	}
}
