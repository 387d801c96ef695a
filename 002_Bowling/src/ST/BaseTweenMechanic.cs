/*
 * Base for one animated property of a UI target. It maps the owning tween's overall progress into
 * its own 0..1 window, set by _offset and _duration in seconds, and hands the result to the
 * overridable UpdateProgress or ApplyProgress. UpdateMechanic runs every frame and remembers the
 * last local progress and its direction, so that entering, leaving or jumping across the window
 * still delivers the edge values. InitMechanic must run before use, since it clears the cached
 * target and the remembered progress.
 */
using System;
using UnityEngine;

namespace ST
{
	[Serializable]
	public class BaseTweenMechanic
	{
		public enum ChangeType
		{
			Absolutely,
			Relatively
		}

		[SerializeField]
		protected float _offset = 0.0f;

		[SerializeField]
		protected float _duration = 0.0f;

		[SerializeField]
		[HideInInspector]
		protected bool _enabled = true;

		[SerializeField]
		protected GameObject _objTarget = null;

		[SerializeField]
		protected RectTransform _overridedTarget = null;


		private RectTransform _workingTarget = null;

		private float _progressDirection = 0.0f;
		/// <summary>
		/// float.MinValue means no frame has been seen since the last reset.
		/// </summary>
		private float _tweenProgress = float.MinValue;


		public bool Enabled { get { return this._enabled; } set { _enabled = value; } }
		protected RectTransform workingTarget
		{
			get
			{
				// Resolved once and cached: the override wins; otherwise _objTarget's transform is
				// cast with as, so a plain Transform yields null.
				if(_workingTarget == null)
				{
					if (_overridedTarget != null)
					{
						_workingTarget = _overridedTarget;
					}
					else
					{
						_workingTarget = _objTarget.transform as RectTransform;
					}
				}

				return _workingTarget;
			}
		}

		public void InitMechanic()
		{
			_workingTarget = null;

			ResetProgress();
			Init();
		}

		public void ResetState()
		{
			ResetProgress();
			ResetInternalState();
		}

		public bool IsTargetEqual(BaseTweenMechanic otherMechanic)
		{
			return this.workingTarget == otherMechanic.workingTarget;
		}

		public float GetLocalProgress(float progress, float duration)
		{
			// Seconds since the window opens, divided by its length: progress 0.5 of a 2 s tween
			// with offset 0.4 and duration 0.4 gives (1.0 - 0.4) / 0.4 = 1.5. A zero duration
			// turns this into a step, where anything past the offset becomes greater than 1.
			float localProgress = (progress * duration - _offset);

			if (_duration > 0)
				localProgress /= _duration;
			else
				localProgress = (localProgress > 0 ? localProgress + 1 : localProgress);
			return localProgress;
		}

		public void ApplyProgress(float progress, float totalDuration)
		{
			float localProgress = GetLocalProgress(progress, totalDuration);
			localProgress = Mathf.Clamp01(localProgress);
			ApplyProgress(localProgress);
		}

		public void UpdateMechanic(float progress, float totalDuration)
		{
			if (!_enabled)
				return;

			float localProgress = GetLocalProgress(progress, totalDuration);

			if (_progressDirection == 0)
			{
				// Initial direction is set on the first update: starting below 0.5 gives +1 (forward),
				// otherwise -1 (backward).
				_progressDirection = Mathf.Sign(localProgress - 0.5f) * -1;
			}
			if (_tweenProgress != float.MinValue && localProgress != _tweenProgress)
				_progressDirection = Mathf.Sign(localProgress - _tweenProgress);
			bool inRange = IsInRange(localProgress);
			bool wasInRange = _tweenProgress != float.MinValue ? IsInRange(_tweenProgress) : false;

			float curLocalProgress = localProgress;
			// Entering the window plays the edge it came in through (0 when moving forward, 1 when
			// moving back), and leaving plays the edge it left through, so the property ends
			// exactly on an edge.
			if (!wasInRange && inRange)
			{
				localProgress = (_progressDirection * -1 + 1) / 2;
			}
			if (wasInRange && !inRange)
			{
				localProgress = (_progressDirection + 1) / 2;
				inRange = true;
			}
			bool crossTheLine = false;
			// Both frames outside on opposite sides, more than a whole window apart, means the window was skipped;
			// both edges are then played in order.
			if (_tweenProgress != float.MinValue && !wasInRange && !inRange && Mathf.Abs(localProgress - _tweenProgress) > 1 && (localProgress < 0) != (_tweenProgress < 0))
			{
				crossTheLine = true;
			}

			_tweenProgress = curLocalProgress;

			if (crossTheLine)
			{
				localProgress = (_progressDirection * -1 + 1) / 2;
				UpdateProgress(localProgress);
				localProgress = (_progressDirection + 1) / 2;
				UpdateProgress(localProgress);
			}
			else if (inRange)
			{
				UpdateProgress(localProgress);
			}
		}

		private void ResetProgress()
		{
			_tweenProgress = float.MinValue;
			_progressDirection = 0.0f;
		}

		protected virtual void Init() { }
		protected virtual void ResetInternalState() { }

		protected virtual void UpdateProgress(float progress) { }

		protected virtual void ApplyProgress(float progress) { }

		private bool IsInRange(float progress)
		{
			return progress >= 0 && progress <= 1;
		}

		internal void SetTargetObject(GameObject target)
		{
			_objTarget = target;
		}
	}
}
