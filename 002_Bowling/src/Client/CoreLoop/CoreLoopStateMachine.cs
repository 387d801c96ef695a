/*
 * Drives the app-level flow as a finite state machine over CoreLoopState values, passing Update
 * and FixedUpdate to the current state when that state implements ICoreLoopState. After each
 * switch it caches the new state, and it raises OnInitializationEnded when a plain switch starts
 * from Init. It passes loaded scene names on to subscribers. It also subscribes to a debug-flag
 * event when constructed and unsubscribes on quit, turning a Reporter component on or off to match
 * the player's debug flag.
 */
using System;
using Client.Core;
using Managers;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Client.CoreLoop
{
    public class CoreLoopStateMachine : FiniteStateMachine<CoreLoopState>
    {
        public string CurrentSceneName;
        public CDNDownloadTest CDNDownloadTest;

        private ICoreLoopState _currentCoreLoopState;
        public ICoreLoopState CoreLoopState
        {
            get { return _currentCoreLoopState; }
        }

        #region Important Events

        /// <summary>
        /// The events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event Action OnInitializationEnded = () => { };

        public event Action<string> OnScenelWasLoaded = a => { };

        public event Action OnApplicationQuitEvent = () => { };

        #endregion

        public CoreLoopStateMachine()
        {
            CurrentSceneName = string.Empty;
            Receiver.PlayerReceiver.updDebugFlag += PlayerManager_UpdateDebugFlag;
        }

        public void OnLevelWasLoaded(string levelName)
        {
            // InitState.OnEnter reads the stored name to handle a scene that finished loading
            // before that state subscribed.
            CurrentSceneName = levelName;
            OnScenelWasLoaded(CurrentSceneName);
        }

        public void OnApplicationPause(bool value)
        {
        }

        public void OnApplicationQuit()
        {
            Receiver.PlayerReceiver.updDebugFlag -= PlayerManager_UpdateDebugFlag;
        }

        public override void SwitchState(CoreLoopState nextStateType, bool force = false)
        {
            // The check runs before the base switch, so the event fires while Init is still
            // current, before it exits.
            if (_currentStateType == Client.CoreLoop.CoreLoopState.Init)
            {
                OnInitializationEnded();
            }

            base.SwitchState(nextStateType, force);

            // The cast yields null for a state that does not implement ICoreLoopState, and Update
            // and FixedUpdate then do nothing.
            _currentCoreLoopState = _currentState as ICoreLoopState;
        }

        public override void SwitchStateWithParameters<TContext>(CoreLoopState nextStateType, TContext parameters, bool force = false)
        {
            // This path does not raise OnInitializationEnded, even when leaving Init.
            base.SwitchStateWithParameters<TContext>(nextStateType, parameters, force);

            _currentCoreLoopState = _currentState as ICoreLoopState;
        }

        public void FixedUpdate(float time)
        {
            if (CoreLoopState != null)
                CoreLoopState.FixedUpdate(time);
        }

        public void Update(float time)
        {
            if (CoreLoopState != null)
                CoreLoopState.Update(time);
        }

        private DebugUI _debugUI;
        public DebugUI DebugUI
        {
            get
            {
                // The object is looked up lazily and cached; if none exists the field stays null
                // and each access searches again.
                if (_debugUI == null)
                {
                    _debugUI = UnityEngine.Object.FindObjectOfType<DebugUI>();
                }
                return _debugUI;
            }
        }

        private SceneObjectsFinder _sceneObjectsFinder;
        public SceneObjectsFinder SceneObjectsFinder
        {
            get
            {
                if (_sceneObjectsFinder == null)
                {
                    _sceneObjectsFinder = UnityEngine.Object.FindObjectOfType<SceneObjectsFinder>();
                }
                return _sceneObjectsFinder;
            }
        }

        private void PlayerManager_UpdateDebugFlag()
        {
            Logger.Global.LogInfo("Player Debug flag updated");
            Reporter reporter = UnityEngine.Object.FindObjectOfType<Reporter>();
            // Does nothing when no Reporter is in the scene.
            if (reporter != null) { reporter.enabled = PlayerManager.getDebug(); }
        }
    }
}
