/*
 * Runs a top bar with coin, chip and profile slots. It shows or hides each slot's holder, toggles
 * the slot's plus sign and button, forwards the buttons' click subscriptions, and plays a
 * fly-to-slot effect. A Run call clones a graphic under the slot icon and chains three stages: fly
 * and shrink, icon grow, icon shrink. Only the last stage goes into _animations, together with a
 * record of the clone and the callback. Update ticks each stored stage with Time.deltaTime, and a
 * stage passes the tick back to any unfinished predecessor. When the last stage ends,
 * HandleAnimationEnded destroys the clone and calls the callback.
 */
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling
{
	namespace GUI
	{
		public class TopMenuHolder : MonoBehaviour
		{
			/// <summary>
			/// The fly duration in seconds
			/// </summary>
			const float FLY_DURATION = 0.6f;
			const float SCALE_DURATION = 0.2f;
			/// <summary>
			/// The scale value.
			/// </summary>
		const float SCALE_VALUE = 1.3f;

			/// <summary>
			/// Each of the three events passes add and remove straight to the matching UIButton's
			/// OnClick, so that serialized button must be assigned before anyone subscribes.
			/// </summary>
			public event Action OnCoinStoreClick {
				add {
					_coinButton.OnClick += value;
				} 
				remove
				{
					_coinButton.OnClick -= value;
				}
			}
			public event Action OnChipStoreClick {
				add {
					_chipButton.OnClick += value;
				} 
				remove
				{
					_chipButton.OnClick -= value;
				}
			}

			public event Action OnProfileClick {
				add {
					_profileButton.OnClick += value;
				} 
				remove
				{
					_profileButton.OnClick -= value;
				}
			}

			#region Serialized Fields

			[Header ("Coins")]
			[SerializeField]
			private GameObject _coinIcon;
			[SerializeField]
			private GameObject _coinHolder;
			[SerializeField]
			private GameObject _coinPlusSign;
			[SerializeField]
			private UIButton _coinButton;

			[Header ("Chips")]
			[SerializeField]
			private GameObject _chipIcon;
			[SerializeField]
			private GameObject _chipHolder;
			[SerializeField]
			private GameObject _chipPlusSign;
			[SerializeField]
			private UIButton _chipButton;

			[Header ("Profile")]
			[SerializeField]
			private GameObject _profileIcon;
			[SerializeField]
			private GameObject _profileHolder;
			[SerializeField]
			private UIButton _profileButton;

			#endregion
			#region Unity events
			/// <summary>
			/// Holds only the final stage of each chain; the earlier stages are reached through
			/// their After links and are never listed here.
			/// </summary>
			List<AnimationData> _animations = new List<AnimationData> ();
			/// <summary>
			/// Finished stages are collected here during the tick loop and removed afterwards, so
			/// _animations is not changed while it is being indexed.
			/// </summary>
			List<AnimationData> _animationsToDelete = new List<AnimationData> ();
			List<PostAnimationAction> _postAnimationActions = new List<PostAnimationAction> ();


			/// <summary>
			/// Each time the component is enabled, all three holders are shown and their store
			/// controls are switched back on, whatever they were set to before.
			/// </summary>
			void OnEnable ()
			{
				SwitchAllHolders (true);
			}
			#endregion
		public void SwitchAllHolders(bool enabled){
			SwitchHolderForCoins (enabled);
			SwitchHolderForChips (enabled);
			SwitchHolderForProfile (enabled);
		}
			#region Public methods
			/// <summary>
			/// Enabling also turns on the plus sign and the button. Disabling only hides the holder
			/// and leaves those two as they were, so a later enable always resets them to on.
			/// </summary>
			public void SwitchHolderForCoins (bool isEnabled)
			{
				_coinHolder.SetActive (isEnabled);

				if (isEnabled) {
					SwitchStoreControlForCoins (isEnabled);
				}
			}

			public void SwitchStoreControlForCoins (bool isEnabled)
			{
				_coinPlusSign.SetActive (isEnabled);
				_coinButton.Interactable = isEnabled;
			}

			public void SwitchHolderForChips (bool isEnabled)
			{
				_chipHolder.SetActive (isEnabled);

				if (isEnabled) {
					SwitchStoreControlForChips (isEnabled);
				}
			}

			public void SwitchStoreControlForChips (bool isEnabled)
			{
				_chipPlusSign.SetActive (isEnabled);
				_chipButton.Interactable = isEnabled;
			}
			public void SwitchHolderForProfile (bool isEnabled)
		{
			_profileHolder.SetActive (isEnabled);

			if (isEnabled) {
				SwitchControlForProfile (isEnabled);
			}
		}
		public void SwitchControlForProfile (bool isEnabled)
		{
			_profileButton.Interactable = isEnabled;
		}


		/// <summary>
		/// flyObject is only a template: a copy is animated and destroyed, and callback, which may
		/// be null, runs once the copy is gone.
		/// </summary>
		public void RunFlyToCoinAnimation (MaskableGraphic flyObject, Action callback)
		{
			AddAnimation (flyObject, _coinIcon, _coinHolder, callback);
		}

		public void RunFlyToChipAnimation (MaskableGraphic flyObject, Action callback)
		{
			AddAnimation (flyObject, _chipIcon, _chipHolder, callback);
		}

			public void RunFlyToProfileAnimation (MaskableGraphic flyObject, Action callback)
			{
				AddAnimation (flyObject, _profileIcon, _profileHolder, callback);
			}
			#endregion

			#region Private methods

			/// <summary>
			/// The clone is parented to the icon with its world position kept, so its localPosition
			/// becomes its offset from the icon, and flying to Vector3.zero lands it on the icon's
			/// pivot. The full effect takes 0.6 + 0.1 + 0.1 seconds plus frame rounding.
			/// </summary>
			private void AddAnimation (MaskableGraphic flyObject, GameObject rootObject, GameObject rootHolder, Action callback)
			{
				// Create fly animation
				var initializedFlyObject = Instantiate<MaskableGraphic> (flyObject, rootObject.transform, true);

				// holderTransform is the icon, which gets the grow and shrink pulse;
				// targetTransform is the holder, which is switched on and off.
				RectTransform holderTransform = rootObject.transform as RectTransform;
				RectTransform targetTransform = rootHolder.transform as RectTransform;

				#region Fly
				var flightData = new AnimationData ();
				flightData.Duration = FLY_DURATION;

				// Move object
				var flightMove = new MoveData ();
				flightMove.Target = initializedFlyObject.rectTransform;
				flightMove.StartPosition = initializedFlyObject.rectTransform.localPosition;
				flightMove.EndPosition = Vector3.zero;
				flightData.AddAction (flightMove);

				// Scale down fly object
				var flightScale = new ScaleData ();
				flightScale.Target = initializedFlyObject.rectTransform;
				flightScale.StartScale = Vector3.one;
				flightScale.EndScale = Vector3.zero;
				flightData.AddAction (flightScale);

				var flightEnable = new EnableData ();
				flightEnable.Target = targetTransform;
				// A switch at progress 0 fires on the stage's first tick, so the holder becomes
				// visible as the flight starts even if it was switched off.
				flightEnable.AddSwitch (0f, true);
				flightData.AddAction (flightEnable);
				#endregion

				#region ScaleUp
				var scaleUpData = new AnimationData ();
				scaleUpData.Duration = 0.1f;

				var scaleUpScale = new ScaleData ();
				scaleUpScale.Target = holderTransform;
				scaleUpScale.StartScale = Vector3.one;
				scaleUpScale.EndScale = Vector3.one * SCALE_VALUE;
				scaleUpData.AddAction (scaleUpScale);
				#endregion

				#region ScaleDown
				var scaleDownData = new AnimationData ();
				scaleDownData.Duration = 0.1f;

				var scaleDownScale = new ScaleData ();
				scaleDownScale.Target = holderTransform;
				scaleDownScale.StartScale = Vector3.one * SCALE_VALUE;
				scaleDownScale.EndScale = Vector3.one;
				scaleDownData.AddAction (scaleDownScale);

				var scaleDownEnable = new EnableData ();
				scaleDownEnable.Target = targetTransform;
				// Fires only when progress reaches 1, so the holder is hidden at the end of the
				// chain whatever its state before the run.
				scaleDownEnable.AddSwitch (1f, false);
				scaleDownData.AddAction (scaleDownEnable);
				#endregion

				// Each After names the stage that must finish first, giving the order flight,
				// grow, shrink. Only scaleDownData is stored, so it alone receives ticks and hands
				// them back along the links.
				scaleUpData.After(flightData);
				scaleDownData.After(scaleUpData);

				scaleDownData.OnComplete = HandleAnimationEnded;
				_postAnimationActions.Add (new PostAnimationAction() {
					Callback = callback,
					TargetAnimation = scaleDownData,
					ObjectToDelete = initializedFlyObject.gameObject
				});

				_animations.Add (scaleDownData);
			}

			/// <summary>
			/// Runs inside the final stage's tick, and so inside Update's loop. It finds the first
			/// record for this stage by reference, destroys the clone at once, calls the callback,
			/// then drops the record.
			/// </summary>
			private void HandleAnimationEnded (AnimationData animation)
			{
				for (int i = 0; i < _postAnimationActions.Count; i++) {
					if (_postAnimationActions [i].TargetAnimation == animation) {
						DestroyImmediate (_postAnimationActions [i].ObjectToDelete);
						if (_postAnimationActions [i].Callback != null) {
							_postAnimationActions [i].Callback ();
						}
						_postAnimationActions.RemoveAt (i);
						break;
					}
				}
			}

			private void Update ()
			{
				// The count is captured once, so a stage added by a callback during this loop is
				// first ticked on the next frame.
				for (int i = 0, c = _animations.Count; i < c; i++)
				{
					_animations[i].Update(Time.deltaTime);

					if (_animations[i].IsDone)
					{
						_animationsToDelete.Add(_animations[i]);
					}
				}

				for (int i = 0, c = _animationsToDelete.Count; i < c; i++)
				{
					if (_animations.Contains(_animationsToDelete[i]))
					{
						_animations.Remove(_animationsToDelete[i]);
					}
				}
				_animationsToDelete.Clear();
			}
			#endregion

			#region Animation

			private class AnimationData
			{
				public float Duration;
				protected float _time;
				public Action<AnimationData> OnComplete;
				private AnimationData _chainedData;
				List<BaseActionData> _actions = new List<BaseActionData> ();

				public AnimationData()
				{
					_time = 0;
					IsDone = false;
				}

				public bool IsDone { get; private set; }

				public AnimationData After (AnimationData animation)
				{
					_chainedData = animation;
					return this;
				}

				public void AddAction (BaseActionData action)
				{
					_actions.Add (action);
				}

				/// <summary>
				/// While the predecessor is unfinished, the whole tick goes to it and this stage's
				/// own clock stays still. A stage that has just finished does not pass its leftover
				/// time on.
				/// </summary>
				public void Update (float tick)
				{
					if (!IsDone)
					{
						if (_chainedData != null) {
							if (!_chainedData.IsDone) {
								_chainedData.Update (tick);
							} else {
								InternalUpdate (tick);
							}
						} else {
							InternalUpdate (tick);
						}
					}
				}

				void InternalUpdate (float tick)
				{
					_time += tick;
					// Clamping makes an overshoot land exactly on Duration. For example, with
					// Duration 0.1, a time of 0.09 plus a tick of 0.02 gives 0.11, which is
					// clamped to 0.1 for progress 1, so the equality test below succeeds. Duration
					// must be above zero.
					_time = Mathf.Clamp (_time, 0, Duration);

					float progress = _time / Duration;

					for (int i = 0, c = _actions.Count; i < c; i++) {
						_actions [i].Update (progress);
					}

					if (_time == Duration)
					{
						IsDone = true;
						if (OnComplete != null) {
							OnComplete (this);
						}
					}
				}
			}

			private abstract class BaseActionData
			{
				public RectTransform Target;

				public abstract void Update(float progress);
			}

			private class MoveData : BaseActionData
			{
				public Vector3 StartPosition;
				public Vector3 EndPosition;

				public override void Update (float progress)
				{
					Target.localPosition = Vector3.Lerp (StartPosition, EndPosition, progress);
				}
			}

			private class ColorData : BaseActionData
			{
				public Color StartColor;
				public Color EndColor;

				private MaskableGraphic _maskableGraphic;

				private MaskableGraphic MaskableGraphicTarget {
					get {
						if (_maskableGraphic == null) {
							_maskableGraphic = Target.GetComponent<MaskableGraphic> ();
						}
						return _maskableGraphic;
					}
				}

				public override void Update (float progress)
				{
					if (MaskableGraphicTarget != null) {
						MaskableGraphicTarget.color = Color.Lerp (StartColor, EndColor, progress);
					}
				}
			}

			private class ScaleData : BaseActionData
			{
				public Vector3 StartScale;
				public Vector3 EndScale;

				public override void Update (float progress)
				{
					Target.localScale = Vector3.Lerp (StartScale, EndScale, progress);
				}
			}

			private class EnableData : BaseActionData
			{
				struct EnableMap
				{
					public float Progress;
					public bool Enabled;
				}

				List<EnableMap> _enableMap = new List<EnableMap> ();

				int _index = -1;

				/// <summary>
				/// List.Sort is not stable, so two switches at the same progress may apply in
				/// either order. Adding a switch after all have fired sets _index back to 0 and
				/// replays every switch.
				/// </summary>
				public void AddSwitch (float progress, bool enabled)
				{
					_enableMap.Add (new EnableMap() {
						Progress = progress,
						Enabled = enabled
					});

					// Sort by progress
					_enableMap.Sort ((m1, m2) => m1.Progress.CompareTo(m2.Progress));

					if (_index < 0) {
						_index = 0;
					}
				}

				/// <summary>
				/// Applies at most one switch per call. If progress jumps past several points, the
				/// rest follow one per later call; for example, switches at 0 and 1 with a first
				/// progress of 1 apply only the first.
				/// </summary>
				public override void Update (float progress)
				{
					if (_index >= 0) {
						if (_enableMap [_index].Progress <= progress) {
							Target.gameObject.SetActive (_enableMap [_index].Enabled);

							if (_index < _enableMap.Count - 1) {
								_index++;
							} else {
								_index = -1;
							}
						}
					}
				}
			}

			private struct PostAnimationAction
			{
				public GameObject ObjectToDelete;
				public AnimationData TargetAnimation;
				public Action Callback;
			}
			#endregion
		}
	}
}
