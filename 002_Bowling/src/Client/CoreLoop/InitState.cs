/*
 * Boot state that waits for two conditions, a loaded game scene and an initialized resource
 * system, then switches to MainMenu. On enter it hooks the scene-load and resource-init events,
 * and on exit it unhooks them, so either event can complete the wait. Loading the initial scene
 * triggers tracker setup, migration, debug-reporter setup and a CDN test. A stopwatch started on
 * enter times the loading steps reported to analytics.
 */
using System.Diagnostics;
using Client.Core;
using Client.ResourceSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Client.CoreLoop
{
    public class InitState : BaseState<CoreLoopStateMachine, CoreLoopState>, ICoreLoopState
    {
        private bool _isGameSceneLoaded;
        private Stopwatch _stopWatch;

        public InitState(CoreLoopStateMachine context) : base(context)
        {
            _isGameSceneLoaded = false;
            _stopWatch = new Stopwatch();
        }

        public override void OnEnter()
        {
            // Stopwatch.Start resumes rather than resets, so a second entry would add to the
            // earlier elapsed time.
            _stopWatch.Start();
            
            _isGameSceneLoaded = false;

            Logger.SetCommonMaxLoggingLevel(ProjectConfiguration.Instance.ConfigurationData.DefaultLoggingLevel);
            Logger.SetCommonMinStackTraceLevel(ProjectConfiguration.Instance.ConfigurationData.DefaultStackTraceLevel);
            // Reading DataObject builds the Director singleton if needed and makes it find and
            // cache the scene's DataObject.
            var dataObject = Director.Instance.DataObject;

            // Subscribing before checking the current scene lets a load that finishes later still
            // reach SceneLoaded.
            _context.OnScenelWasLoaded += SceneLoaded;

            ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited += HandleResourceSystemInited;

            // Handles a game scene that had already loaded before this state was entered.
            if (_context.CurrentSceneName.Contains(Constance.GAME_SCANE_NAME))
            {
                SceneLoaded(_context.CurrentSceneName);
            }

            // In the editor, setup runs here without waiting for the initial scene's load
            // notification.
            if (Application.isEditor)
            {
                InitAfterSceneLoaded();
            }
        }

        private void InitAfterSceneLoaded()
        {
            Logger.Global.LogInfo("<b> Init state: appsFlayerSetup </b>");

            string devKey = ProjectConfiguration.Instance.ConfigurationData.AppsFlayerDevKey;
            string appId = Application.identifier;
            string appleAppId = "YOUR_APPLE_APP_ID";
            bool isDebug = ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable;

            AppsFlayerTracker appsFlayerTracker = new AppsFlayerTracker();
            appsFlayerTracker.Init(devKey, appId, appleAppId, isDebug);
            ClientAnalitics.Instance.SetAppsFlayer(appsFlayerTracker);
            Client.Core.Migration migration = new Client.Core.Migration();
            migration.TryMakeMigration();
            Reporter reporter = UnityEngine.Object.FindObjectOfType<Reporter>();
            if (reporter != null) { reporter.enabled = ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable; }

            _context.CDNDownloadTest = new CDNDownloadTest();
            _context.CDNDownloadTest.StartTest();
        }

        private void SceneLoaded(string name)
        {
            
            // Reports the time since OnEnter on every scene load, whatever scene it is.
            ClientAnalitics.Instance.LoadingTime("SceneLoaded", _stopWatch.ElapsedMilliseconds);
            
            // The game-scene name is tested first, so a name containing both constants counts only
            // as the game scene.
            if (name.Contains(Constance.GAME_SCANE_NAME))
            {
                _isGameSceneLoaded = true;
            }
            else if (name.Contains(Constance.INITIAL_SCANE_NAME))
            {
                InitAfterSceneLoaded();
            }

            // The flag stays set, so any later scene load checks the resource system again.
            if (_isGameSceneLoaded)
            {
                if (ResourceSystem.ResourceSystem.Instance.Inited)
                {
                    CheckOnLoadFinished();
                }
                else
                {
                    // Completion of this initialization arrives through
                    // HandleResourceSystemInited.
                    InitResourceSystem();
                }
            }
        }

        void CheckOnLoadFinished()
        {
            // Both conditions are checked again because this is reached from both the scene path
            // and the resource-init path.
            if (_isGameSceneLoaded)
            {
                if (ResourceSystem.ResourceSystem.Instance.Inited)
                {
                    _context.SwitchState(CoreLoopState.MainMenu);
                }
            }
        }

        void InitResourceSystem()
        {
            ResourceInitData initData = new ResourceInitData()
            {
                URL = ProjectConfiguration.Instance.ConfigurationData.RemoteBundlesURL,
                LocalBundles = string.IsNullOrEmpty(ProjectConfiguration.Instance.ConfigurationData.RemoteBundlesURL),
                SimulateBundles = false,
                CopyLocalBundles = ProjectConfiguration.Instance.ConfigurationData.CopyLocalBundles
            };
            ResourceSystem.ResourceSystem.Instance.Init(initData);
            
            // The time reported covers loading up to the moment Init returns.
            _stopWatch.Stop();
            ClientAnalitics.Instance.LoadingTime("InitResourceSystem", _stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The handler unsubscribes itself so it runs once; isSuccess is not read, and the switch
        /// happens only if Inited is true.
        /// </summary>
        private void HandleResourceSystemInited(bool isSuccess)
        {
            ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited -= HandleResourceSystemInited;

            CheckOnLoadFinished();
        }

        public override void OnExit()
        {
            _context.OnScenelWasLoaded -= SceneLoaded;

            // Removes the handler when the state exits before the resource system finished
            // initializing.
            ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited -= HandleResourceSystemInited;
        }

        void ICoreLoopState.FixedUpdate(float fixedDeltaTime)
        {
        }

        void ICoreLoopState.HandleBackAction()
        {
        }

        void ICoreLoopState.Update(float deltaTime)
        {
            
        }
    }
}
