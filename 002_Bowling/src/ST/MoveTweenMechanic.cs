using System;
using UnityEngine;

namespace ST
{
	/// <summary>
	/// Moves the target's anchoredPosition from _from to _to; Relatively adds both to the position
	/// it had at init.
	/// </summary>
	[Serializable]
	public class MoveTweenMechanic : BaseTweenMechanic
	{
		[SerializeField]
		private ChangeType _changeType = ChangeType.Absolutely;
		[SerializeField]
		private Vector2 _from = Vector2.zero;
		[SerializeField]
		private Vector2 _to = Vector2.zero;

		private Vector2 _initial;

		protected override void Init()
		{
			_initial = workingTarget.anchoredPosition;
		}

		protected override void ResetInternalState()
		{
			workingTarget.anchoredPosition = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}

		protected override void ApplyProgress(float progress)
		{
			Vector2 value = Vector2.Lerp(_from, _to, progress);
			workingTarget.anchoredPosition = _changeType == ChangeType.Relatively ? _initial + value : value;
		}
	}
}
