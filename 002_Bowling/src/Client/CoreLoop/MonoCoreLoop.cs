/*
 * Creates the engine-side host of the core loop before the first scene loads and keeps it across
 * scene loads. It builds the CoreLoopStateMachine with the Init and MainMenu states and starts it
 * in Init. After that it forwards Unity's scene-loaded, pause, quit, Update and FixedUpdate
 * callbacks to the machine.
 */
using Client.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Client.CoreLoop
{
    public class MonoCoreLoop : MonoBehaviour
    {
        private CoreLoopStateMachine _coreLoopSM;

        /// <summary>
        /// This attribute makes Unity call the method before the first scene loads, so the loop
        /// exists before any scene object's Awake.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void CreateCoreLoop()
        {
            // The global logger is created first, so the setup that follows can log.
            Logger.CreateGlobalLogger(Logger.LoggingLevel.All, Logger.StackTraceLevel.All);
            GameObject gameObject = new GameObject();
            MonoCoreLoop loop = gameObject.AddComponent<MonoCoreLoop>();
            gameObject.name = typeof(MonoCoreLoop).ToString();
            loop.Init();
        }

        private void Init()
        {
            // Keeps the host alive across scene loads, so frame and scene events keep reaching the
            // state machine.
            DontDestroyOnLoad(this);

            // Subscribing before the first scene loads lets that scene's sceneLoaded notification
            // reach InitState.
            SceneManager.sceneLoaded += OnLevelFinishedLoading;

            _coreLoopSM = new CoreLoopStateMachine();
            _coreLoopSM.LogEnabled = true;
            _coreLoopSM.OnInitializationEnded += OnInit;
            _coreLoopSM.StateWillChange += DirectorCoreLoop_StateWillChange;
            _coreLoopSM.AddState(CoreLoopState.Init, new InitState(_coreLoopSM));
            _coreLoopSM.AddState(CoreLoopState.MainMenu, new MainMenuState(_coreLoopSM));

            // Both states must be added before the start state is set.
            _coreLoopSM.SetStartState(CoreLoopState.Init);
        }

        private void DirectorCoreLoop_StateWillChange(CoreLoopState prev, CoreLoopState next)
        {
        }

        private void OnInit()
        {
        }
        private void OnApplicationPause(bool value)
        {
            _coreLoopSM.OnApplicationPause(value);
        }

        private void OnApplicationQuit()
        {
            SceneManager.sceneLoaded -= OnLevelFinishedLoading;

            _coreLoopSM.OnApplicationQuit();
        }

        private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
        {
            // Only the scene name is forwarded; the load mode is ignored.
            _coreLoopSM.OnLevelWasLoaded(scene.name);
        }

        private void FixedUpdate()
        {
            _coreLoopSM.FixedUpdate(Time.fixedDeltaTime);
        }

        private void Update()
        {
            _coreLoopSM.Update(Time.deltaTime);
        }
    }
}
