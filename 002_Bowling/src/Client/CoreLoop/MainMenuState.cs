/*
 * Main-menu state whose entry initializes the debug UI, then calls start-up hooks on scene
 * components found through SceneObjectsFinder in a fixed order. Its per-frame and back-action
 * hooks are empty.
 */
using Client.Core;
using UnityEngine;

namespace Client.CoreLoop
{
    public class MainMenuState : BaseState<CoreLoopStateMachine, CoreLoopState>, ICoreLoopState
    {
        /// <summary>
        /// A zero vector that is passed to setSizeOfMain, whose body is empty.
        /// </summary>
        readonly Vector2 FULL_SIZE = new Vector2(0f, 0f);

        public MainMenuState(CoreLoopStateMachine context) : base(context)
        {
        }

        public override void OnEnter()
        {
            Singleton<DebugUI>.Instance.Init(ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable);
            // These components come from the serialized references on SceneObjectsFinder, and the
            // calls run in the order written.
            _context.SceneObjectsFinder.ClientSideManager.OnClientSideManagerAwake();
            _context.SceneObjectsFinder.Connector.OnConnectorAwake();
            RunPsycsTestAwake();
            _context.SceneObjectsFinder.ItemBuyHelper.ItemManagerOnEnable();
            _context.SceneObjectsFinder.FloatingMenu.FloatingMenuOnEnable();

        }


        public override void OnExit()
        {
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


        private void RunPsycsTestAwake()
        {
            // Sets portrait on FloatingMenu's static orientation field, then logs the first-screen
            // and app-start analytics events.
            FloatingMenu.cOrientation = ScreenOrientation.Portrait;
            setSizeOfMain(FULL_SIZE, false);
            ClientAnalitics.logFirstScreenSeen();
            ClientAnalitics.appStart();
        }

        private void setSizeOfMain(Vector2 size, bool enableOrtho)
        {
        }
       
    }
}
