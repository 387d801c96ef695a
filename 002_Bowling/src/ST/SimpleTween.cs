/*
 * Drives a set of tween mechanics from a MonoBehaviour. Update advances time, turns it into an
 * overall progress and passes it to every mechanic's UpdateMechanic, grouped by kind in a fixed
 * order: move, scale, rotate, enable, image, color, alpha. Direction and loop type choose how time
 * maps to progress, and OnTweenEnded fires whenever the duration runs out, including on each loop
 * wrap. Setting Progress instead applies a fixed progress without edge handling, and only one
 * mechanic per target writes. Awake initialises the mechanics, Play resets them and the clock, and
 * disabling the component stops it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ST
{
	public class SimpleTween : MonoBehaviour
	{
		public enum LoopType
		{
			None,
			Linear,
			PingPong
		}

		public enum TweenDirection
		{
			Direct,
			Inverse
		}

		public Action<SimpleTween> OnTweenEnded = null;

		[SerializeField]
		private bool _playOnAwake = false;

		[SerializeField]
		private float _duration = 0.0f;

		[SerializeField]
		private LoopType _loopType = LoopType.None;

		[SerializeField]
		private TweenDirection _direction = TweenDirection.Direct;


		private float _progress = 0.0f;
		private float _time = 0.0f;
		/// <summary>
		/// 0 for forward and 1 for backward; Update uses it both as the start value and as the
		/// exponent of -1.
		/// </summary>
		private float _progressModifier = 0.0f;

		private bool _isPlaying = false;

		[SerializeField]
		private List<MoveTweenMechanic> _moveMechanics = new List<MoveTweenMechanic>();

		[SerializeField]
		private List<RotateTweenMechanic> _rotateMechanics = new List<RotateTweenMechanic>();

		[SerializeField]
		private List<ScaleTweenMechanic> _scaleMechanics = new List<ScaleTweenMechanic>();

		[SerializeField]
		private List<ImageChangeTweenMechanic> _imageChangeMechanics = new List<ImageChangeTweenMechanic>();

		[SerializeField]
		private List<EnableTweenMechanic> _enabledMechanics = new List<EnableTweenMechanic>();

		[SerializeField]
		private List<AlphaTweenMechanic> _alphaMechanics = new List<AlphaTweenMechanic>();

		[SerializeField]
		private List<ColorTweenMechanic> _colorMechanics = new List<ColorTweenMechanic>();


		public LoopType LoopMode { get { return _loopType; } set { _loopType = value; } }
		public TweenDirection Direction { get { return _direction; } set { _direction = value; } }
		public bool IsPlaying { get { return _isPlaying; } }

		public float Progress
		{
			get { return _progress; }
			set { ApplyProgress(value); }
		}

		public void Play()
		{
			// Play always restarts from time 0 and clears each mechanic's remembered progress,
			// whether or not it was already playing.
			ResetMechanics();

			_isPlaying = true;
			switch(Direction)
			{
			case TweenDirection.Direct:
				_progressModifier = 0.0f;
				break;
			case TweenDirection.Inverse:
				_progressModifier = 1.0f;
				break;
			}
		}

		public void Stop()
		{
			_isPlaying = false;
		}

		private void Awake()
		{
			_isPlaying = false;
			InitMechanics();
		}

		private void OnEnable()
		{
			if (_playOnAwake)
			{
				Stop();
				ResetMechanics();
				Play();
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		private void Update()
		{
			if (_isPlaying == false)
				return;

			_time += Time.deltaTime;

			if (_time < _duration)
				SetProgress(_progressModifier + Mathf.Pow(-1, _progressModifier) * (_time / _duration));
			else
			{
				switch(_loopType)
				{
				case LoopType.Linear:
					// The overshoot carries into the next cycle, so 1.3 s into a 1.2 s loop
					// restarts at 0.1 s.
					_time -= _duration;
					SetProgress(_progressModifier + Mathf.Pow(-1, _progressModifier) * (_time / _duration));
					break;
				case LoopType.PingPong:
					_time -= _duration;
					// PingPong flips direction at each end, so an inverse start runs 1→0, then
					// 0→1, and so on.
					_progressModifier = 1 - _progressModifier;
					SetProgress(_progressModifier + Mathf.Pow(-1, _progressModifier) * (_time / _duration));
					break;

				case LoopType.None:
				default:
					// Without looping, the final value is 1 for direct and 0 for inverse, and
					// playback stops.
					SetProgress(1 - _progressModifier);
					_isPlaying = false;
					break;
				}


				if (OnTweenEnded != null)
					OnTweenEnded(this);
			}
			
		}

		private void InitMechanics()
		{
			InitConcreteMechanics(_moveMechanics.ToArray());
			InitConcreteMechanics(_scaleMechanics.ToArray());
			InitConcreteMechanics(_rotateMechanics.ToArray());
			InitConcreteMechanics(_enabledMechanics.ToArray());
			InitConcreteMechanics(_imageChangeMechanics.ToArray());
			InitConcreteMechanics(_colorMechanics.ToArray());
			InitConcreteMechanics(_alphaMechanics.ToArray());
		}

		private void InitConcreteMechanics(BaseTweenMechanic[] mechanics)
		{
			for(int i=0, cnt = mechanics.Length;i<cnt;i++)
			{
				mechanics[i].InitMechanic();
			}
		}

		private void ApplyProgress(float progress)
		{
			_progress = progress;
			ApplyProgressToMechanics(_moveMechanics.ToArray());
			ApplyProgressToMechanics(_scaleMechanics.ToArray());
			ApplyProgressToMechanics(_rotateMechanics.ToArray());
			ApplyProgressToMechanics(_enabledMechanics.ToArray());
			ApplyProgressToMechanics(_imageChangeMechanics.ToArray());
			ApplyProgressToMechanics(_colorMechanics.ToArray());
			ApplyProgressToMechanics(_alphaMechanics.ToArray());
		}

		private void ApplyProgressToMechanics(BaseTweenMechanic[] source)
		{
			// Per target, disabled mechanics and those whose window has not started are dropped,
			// and among the rest the one with the smallest local progress gets the clamped value.
			// With two 1 s windows on one target starting at 0 s and 1 s, at 1.5 s the locals are
			// 1.5 and 0.5, so the second wins.
			List<BaseTweenMechanic> LeftToDone = new List<BaseTweenMechanic>(source);
			while (LeftToDone.Count > 0)
			{
				List<BaseTweenMechanic> mechanicsToTween = CollectMechanicsWithSameTarget(LeftToDone);
				// remove processed mechanics
				for (int i = 0, cnt = mechanicsToTween.Count; i < cnt; i++)
				{
					LeftToDone.Remove(mechanicsToTween[i]);
				}
				mechanicsToTween.RemoveAll((m) => {
					return m.Enabled == false || m.GetLocalProgress(this._progress, this._duration) < 0;
				});

				float minValue = float.MaxValue;
				BaseTweenMechanic minMech = null;
				for (int i = 0, cnt = mechanicsToTween.Count; i < cnt; i++)
				{
					float progress = mechanicsToTween[i].GetLocalProgress(this._progress, this._duration);
					if (progress < minValue)
					{
						minValue = progress;
						minMech = mechanicsToTween[i];
					}
				}

				if (minMech != null)
					minMech.ApplyProgress(this._progress, this._duration);

			}
		}

		private List<BaseTweenMechanic> CollectMechanicsWithSameTarget(List<BaseTweenMechanic> source)
		{
			// The first mechanic in source is the reference, and every mechanic sharing its
			// working target, itself included, is returned, so each pass of the caller's loop
			// removes at least one mechanic.
			List<BaseTweenMechanic> result = new List<BaseTweenMechanic>();
			BaseTweenMechanic standard = null;
			for (int i = 0, cnt = source.Count; i < cnt; i++)
			{
				if (standard == null)
				{
					standard = source[i];
				}
				if (standard.IsTargetEqual(source[i]))
				{
					result.Add(source[i]);
				}
			}

			return result;
		}


		private void SetProgress(float progress)
		{
			_progress = progress;
			SetProgressToMechanics(_moveMechanics.ToArray());
			SetProgressToMechanics(_scaleMechanics.ToArray());
			SetProgressToMechanics(_rotateMechanics.ToArray());
			SetProgressToMechanics(_enabledMechanics.ToArray());
			SetProgressToMechanics(_imageChangeMechanics.ToArray());
			SetProgressToMechanics(_colorMechanics.ToArray());
			SetProgressToMechanics(_alphaMechanics.ToArray());
		}

		private void SetProgressToMechanics(BaseTweenMechanic[] mechanics)
		{
			for(int i=0, cnt = mechanics.Length;i<cnt;i++)
			{
				// Mechanics receive the raw overall progress and the tween duration and do their
				// own windowing.
				mechanics[i].UpdateMechanic(_progress, _duration);
			}
		}

		private void ResetMechanics()
		{
			_time = 0;
			_progress = 0;

			ResetConcreteMechanics(_moveMechanics.ToArray());
			ResetConcreteMechanics(_scaleMechanics.ToArray());
			ResetConcreteMechanics(_rotateMechanics.ToArray());
			ResetConcreteMechanics(_enabledMechanics.ToArray());
			ResetConcreteMechanics(_imageChangeMechanics.ToArray());
			ResetConcreteMechanics(_colorMechanics.ToArray());
			ResetConcreteMechanics(_alphaMechanics.ToArray());
		}

		private void ResetConcreteMechanics(BaseTweenMechanic[] mechanics)
		{
			for (int i = 0, cnt = mechanics.Length; i < cnt; i++)
			{
				mechanics[i].ResetState();
			}
		}
	}
}
