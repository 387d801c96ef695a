/*
 * Runs the step-by-step tutorial as a state machine over TutorialSteps. Each Step pairs a step
 * value with a canvas. SetStep finds the matching entry in steps and shows its canvas, and
 * CloseStep hides that canvas and resets currentStep to NONE. ApplyState performs the current
 * step's actions and usually moves on to the next step. ApplyState is reached from public methods
 * such as PopupClick and GoToProshop, from the WaitAndApply coroutine, and from the location, drag
 * and in-game GUI events subscribed in OnEnable. Along the way it changes game sub-modes,
 * DragManager constraints, equipped pins and the chosen ball, and logs events through
 * InfoManager.SendEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class TutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Pairs one tutorial step with the canvas shown for it. SetStep looks entries up with
        /// Single, so steps must hold exactly one entry for every step that is requested.
        /// </summary>
        [System.Serializable]
        public class Step
        {
            public TutorialSteps typeOfStep;
            public UnityEngine.Canvas stepCanvas;
        }

        /// <summary>
        /// Horizontal threshold for the first drag step. FIRST_LOGIN_MAIN_PAGE sets
        /// DragManager.limitX to its negative, and DragManager_dragchange advances once the ball's
        /// x reaches -0.085 or more.
        /// </summary>
        public static float APPLY_POSITION = 0.085f;

        /// <summary>
        /// Set to the most recently enabled instance in OnEnable. TutorialMatch.Finish and
        /// InfoScreenManager_inGameGuiUpdate reach the manager through it.
        /// </summary>
        public static TutorialManager _instance;

        /// <summary>
        /// Supplies the game services used by the steps: infoManager, floatingMenuManager, ballDrag
        /// and ball selection.
        /// </summary>
        public RunPsycsTest test;

        [HideInInspector]
        public bool isInTutorial()
        {
            return GameParams.getGameMode() == GameModes.TUTORIAL;
        }

        public bool complete;
        public bool clickToApply = false;

        /// <summary>
        /// Shown as the opponent's name by TutorialMatch.
        /// </summary>
        public const string BOTNAME = "ROOKIE BOT";
        /// <summary>
        /// OnStart fires from StartTutorial, and OnFinish fires from both SkipTutorial and
        /// closeTutorial.
        /// </summary>
        public UnityEvent OnStart, OnFinish;

        /// <summary>
        /// Level shown on the player card by TutorialMatch and TutorialPreMatch. ApplyState sets it
        /// to 0 when FIRST_LOGIN_WITHIN_BALL is applied and to 1 at NEW_LEVEL.
        /// </summary>
        public static float lvl;

        /// <summary>
        /// Skip button canvas. StartTutorial shows it, and SkipTutorial and closeTutorial hide it.
        /// </summary>
        public Canvas skip;
        public enum TutorialSteps
        {
            /// <summary>
            /// NONE must stay 0 because a newly created Step defaults to it. ApplyState has no case
            /// for NONE, so a closed step ignores further ApplyState calls.
            /// </summary>
            NONE = 0,
            FIRST_LOGIN_MAIN_PAGE = 1,
            FIRST_LOGIN_WITHIN_BALL = 2,
            FIRST_LOGIN_DRAWING_BALL = 3,
            FIRST_LOGIN_SUSSESS = 4,
            FIRST_LOGIN_UNSUSSESS = 5,
            MATCHING_PREPAIR = 6,
            MATCHING_START = 7,
            POCKET = 8,
            STRIKE_LINE = 9,
            BALL_SELECT = 10,
            TAKE_BALL = 11,
            NEW_LEVEL = 12,
            GO_TO_PROFILE = 13,
            APPLY_POINT = 14,
            STRENGTH = 15,
            SPEED = 16,
            PROSHOP = 17,
            PROSHOP_BALL = 18,
            SELECT_PROSHOP_BALL = 19,
            HOOK_DISC = 20,
            LENGTH_DISC = 21,
            BUY_BALL = 22,
            SELECT_BALL_TO_BUY = 23,
            HOOK_LENGTH_DISC = 24,
            START_PRACTICE = 25,
            ADDED_STROKER = 26,
            SHOW_BALL_RELEASE = 27,
            SET_TWOHANDED_STYLE = 28,
            SET_RELEASE = 29,
            SET_RELEASE_2 = 30,
            SET_RELEASE_3 = 31,
            SET_STROKER = 32,
            SET_RELEASE_STROKER = 33,
            ONE_TO_ONE_SELECT = 34,
            ONE_ON_ONE_CHECK = 35,
            APPLY_STROKER = 36,
            ONE_ON_ONE_ANY_PLACE = 37,
            FINISH = 38,

            STRIKE_LINE3 = 39,
            STRIKE_LINE1 = 40,
        }

        /// <summary>
        /// Step now on screen. CloseStep replaces it with a fresh NONE Step instead of editing it,
        /// so the entries in steps keep their own values.
        /// </summary>
        public Step currentStep;
        public Step[] steps;

        /// <summary>
        /// Each enable makes this the static _instance. The three subscriptions are removed again
        /// in OnDisable.
        /// </summary>
        public void OnEnable()
        {
            _instance = this;
            GameParams.locationChange += GameParams_locationChange;
            DragManager.dragchange += DragManager_dragchange;
            InfoScreenManager.inGameGuiUpdate += InfoScreenManager_inGameGuiUpdate;
        }

        /// <summary>
        /// Advances location-driven steps. FIRST_LOGIN_UNSUSSESS advances on any location change
        /// and is checked before the switch. ApplyState moves it to FIRST_LOGIN_WITHIN_BALL, which
        /// no case below matches, so one change cannot advance twice. The other steps advance only
        /// at their own location; for example, FIRST_LOGIN_DRAWING_BALL advances when the player
        /// reaches THROWING.
        /// </summary>
        private void GameParams_locationChange()
        {
            if (isInTutorial())
            {
                if (currentStep.typeOfStep == TutorialSteps.FIRST_LOGIN_UNSUSSESS)
                {
                    ApplyState();
                }
                switch (GameParams.playerLocation)
                {
                    case PLAYER_STATE.UPPER_SCREEN:
                        if (currentStep.typeOfStep == TutorialSteps.FIRST_LOGIN_SUSSESS)
                        {
                            ApplyState();
                        }
                        break;
                    case PLAYER_STATE.START_POS:
                        if (currentStep.typeOfStep == TutorialSteps.BALL_SELECT)
                        {
                            ApplyState();
                        }
                        break;
                    case PLAYER_STATE.THROWING:

                        if (currentStep.typeOfStep == TutorialSteps.FIRST_LOGIN_DRAWING_BALL)
                        {
                            ApplyState();
                        }

                        break;
                }
            }
        }

        public void OnDisable()
        {
            DragManager.dragchange -= DragManager_dragchange;
            InfoScreenManager.inGameGuiUpdate -= InfoScreenManager_inGameGuiUpdate;
            GameParams.locationChange -= GameParams_locationChange;
        }

        /// <summary>
        /// Judges the first tutorial throw when the in-game GUI updates in sub-mode TUTORIAL_1. The
        /// current canvas is hidden and currentStep becomes a NONE Step before the result chooses
        /// the next step.
        /// </summary>
        void InfoScreenManager_inGameGuiUpdate()
        {
            if (isInTutorial() && GameParams.getGameSubMode() == GameSubMode.TUTORIAL_1)
            {
                if (currentStep.stepCanvas != null)
                {
                    currentStep.stepCanvas.gameObject.SetActive(false);
                    currentStep = new TutorialManager.Step();
                }
                // Reads throught_num[0] of the first frame of the first session game. A value of 2
                // shows FIRST_LOGIN_UNSUSSESS, which leads back to the drag step. A value of 3 or
                // more switches to sub-mode TUTORIAL_3, opens the floating menu and shows
                // NEW_LEVEL.
                var data = test.infoManager.session_pl1.getSessionGames()[0].frames[0].frameModel.throught_num[0];
                if (data < 3)
                {
                    SetStep(TutorialManager.TutorialSteps.FIRST_LOGIN_UNSUSSESS);
                }
                else
                {
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_3);
                    test.floatingMenuManager.activateFloatingMenu(true);
                    _instance.SetStep(TutorialManager.TutorialSteps.NEW_LEVEL);
                }
            }
        }

        /// <summary>
        /// Acts only during FIRST_LOGIN_WITHIN_BALL in sub-mode TUTORIAL_1. Once the ball is
        /// dragged far enough to the right, dragging changes from horizontal-only to vertical-only
        /// and the step advances.
        /// </summary>
        void DragManager_dragchange(bool obj)
        {
            if (GameParams.getGameSubMode() == GameSubMode.TUTORIAL_1
                && currentStep.typeOfStep == TutorialSteps.FIRST_LOGIN_WITHIN_BALL)
            {
                // Example: x = -0.09 gives -0.005, so it keeps waiting. x = -0.08 gives 0.005, so
                // it passes. The condition therefore means x >= -0.085.
                if (test.ballDrag.transform.position.x + APPLY_POSITION >= 0)
                {
                    DragManager.lockX = true;
                    DragManager.lockY = false;
                    ApplyState();
                }
            }
        }

        /// <summary>
        /// Starts the tutorial. It fires OnStart, logs the settings event, shows the skip button,
        /// switches to one player and shows the first step, whose ApplyState case starts the actual
        /// game.
        /// </summary>
        public void StartTutorial()
        {
            OnStart.Invoke();
            Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
            param.Add(TypeData.CC_SETTINGS_TUTORIAL, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_SETTINGS, param);

            skip.gameObject.SetActive(true);
            test.infoManager.switchOnePlayer();
            SetStep(TutorialManager.TutorialSteps.FIRST_LOGIN_MAIN_PAGE);
        }

        /// <summary>
        /// Advances whatever step is current, and does nothing while the step is NONE.
        /// </summary>
        public void PopupClick()
        {
            ApplyState();
        }

        /// <summary>
        /// Advances the current step, then opens the floating menu on the ProshopManager window.
        /// </summary>
        public void GoToProshop()
        {
            ApplyState();

            test.floatingMenuManager.activateFloatingMenu(true);
            test.floatingMenuManager.showWindow(typeof(ProshopManager));

        }

        /// <summary>
        /// Prepares the first practice throw: sub-mode TUTORIAL_1, a restarted game, the floating
        /// menu script turned off, and the first ball on the returner chosen. First() throws if the
        /// returner holds no balls.
        /// </summary>
        public void invokeTutorial()
        {
            test.switchToTutorial(GameSubMode.TUTORIAL_1);
            test.restartGame(true);
            test.floatingMenuManager.deactivateFloatingMenuScript(false);
            test.selectBall();
            test.chooseBall(ClientItemManager.getBallsOnReturner().Keys.First());
        }

        /// <summary>
        /// Jumps straight to NEW_LEVEL through SetStep.
        /// </summary>
        public void FinishBotMatch()
        {
            SetStep(TutorialManager.TutorialSteps.NEW_LEVEL);
        }

        /// <summary>
        /// Ends the tutorial early. Unlike closeTutorial, it also stops dragging, resets the game,
        /// returns to the top screen and closes the current step. It also clears every drag
        /// constraint the steps set (the desc values, both locks and limitX), so free play starts
        /// without them.
        /// </summary>
        public void SkipTutorial()
        {
            OnFinish.Invoke();
            DragManager.dragging = false;
            skip.gameObject.SetActive(false);
            Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
            param.Add(TypeData.CC_MAIN_MENU_PROMOTION, 1);
            InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);

            ClientSideManager.tutorialComplete = true;

            test.Reset(false, false, true);
            test.toTopScreenFromAny();
            CloseStep();
            test.switchToFun(true);
            test.infoManager.switchOnePlayer();
            test.floatingMenuManager.activateFloatingMenu(true);
            test.ballDrag.GetComponent<DragManager>().rangeDesc = 0;
            test.ballDrag.GetComponent<DragManager>().startDesc = 0;
            test.ballDrag.GetComponent<DragManager>().endDesc = 0;
            DragManager.lockX = false;
            DragManager.lockY = false;
            DragManager.limitX = 0;
        }

        /// <summary>
        /// Normal end, reached from the FINISH step after that step has zeroed the drag desc values
        /// and closed itself. It marks the tutorial complete, switches to fun mode and opens the
        /// floating menu on HTHLobbyManager, without touching the drag locks.
        /// </summary>
        public void closeTutorial()
        {
            OnFinish.Invoke();
            skip.gameObject.SetActive(false);
            Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
            param.Add(TypeData.CC_TUTORIAL_FINISH, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);

            ClientSideManager.tutorialComplete = true;
            test.switchToFun(true);
            test.floatingMenuManager.activateFloatingMenu(true,false,typeof(HTHLobbyManager));
        }

        /// <summary>
        /// Performs the current step's action. Most cases call CloseStep before SetStep, and the
        /// order matters: CloseStep replaces currentStep, so calling it after SetStep would hide
        /// the step just shown. FIRST_LOGIN_DRAWING_BALL, STRIKE_LINE3, STRIKE_LINE1 and
        /// SET_RELEASE_3 only close, which leaves the step at NONE until a later SetStep. A step
        /// without a case, such as NONE, has no effect.
        /// </summary>
        public void ApplyState()
        {
            Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
            switch (currentStep.typeOfStep)
            {
                // Starts the game and allows horizontal dragging only, limited at -APPLY_POSITION,
                // until DragManager_dragchange sees the threshold.
                case TutorialSteps.FIRST_LOGIN_MAIN_PAGE:
                    this.invokeTutorial();
                    this.CloseStep();
                    DragManager.lockX = false;
                    DragManager.lockY = true;
                    DragManager.limitX = -APPLY_POSITION;
                    SetStep(TutorialSteps.FIRST_LOGIN_WITHIN_BALL);
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_START_FIRST, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    break;
                case TutorialSteps.FIRST_LOGIN_WITHIN_BALL:
                    this.CloseStep();
                    SetStep(TutorialSteps.FIRST_LOGIN_DRAWING_BALL);
                    TutorialManager.lvl = 0;
                    break;
                case TutorialSteps.FIRST_LOGIN_DRAWING_BALL:
                    this.CloseStep();
                    break;
                case TutorialSteps.FIRST_LOGIN_UNSUSSESS:
                    this.CloseStep();
                    SetStep(TutorialSteps.FIRST_LOGIN_WITHIN_BALL);
                    break;
                case TutorialSteps.FIRST_LOGIN_SUSSESS:
                    this.CloseStep();
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_3);
                    test.floatingMenuManager.activateFloatingMenu(true);
                    SetStep(TutorialSteps.NEW_LEVEL);
                    break;
                case TutorialSteps.MATCHING_PREPAIR:
                    this.CloseStep();
                    SetStep(TutorialSteps.MATCHING_START);
                    break;
                // Shows POCKET and switches to two players before choosing the match ball.
                case TutorialSteps.MATCHING_START:
                    this.CloseStep();
                    SetStep(TutorialSteps.POCKET);
                    test.infoManager.switchTwoPlayers(7);
                    test.selectBall();
                    // Picks the returner ball whose item_id is 55. If several match, the last one
                    // wins, because the loop does not stop early. If none match, itm stays null
                    // and reading base_ide below throws.
                    Models.mdl_Item itm = null;
                    foreach (var t in ClientItemManager.getBallsOnReturner())
                    {
                        if (t.Value.item_id == 55)
                        {
                            itm = t.Value;
                        }
                    }
                    test.chooseBall(itm.base_ide);
                    break;
                case TutorialSteps.POCKET:
                    CloseStep();
                    SetStep(TutorialSteps.STRIKE_LINE);
                    // Narrows the drag to desc values between 0.9 and 0.7 with range 0.05 and
                    // applies them. It then equips the second pin set instead of the first and
                    // rebuilds the pin renderer; STRIKE_LINE undoes both. At least two SIT_PINS
                    // items must exist.
                    test.ballDrag.GetComponent<DragManager>().startDesc = 0.9f;
                    test.ballDrag.GetComponent<DragManager>().endDesc = 0.7f;
                    test.ballDrag.GetComponent<DragManager>().rangeDesc = 0.05f;
                    test.ballDrag.GetComponent<DragManager>().applyRange();

                    var pins = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PINS);
                    pins[0].isEquip = false;
                    pins[1].isEquip = true;
                    var pin1 = ClientItemManager.getShopItem(pins[1]);
                    InventaryData._instance.preparePinRenderer((mdl_Shop_Item_Pins)pin1);

                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_TRYRELEASE_2);
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_JASON_SHOT, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    break;
                case TutorialSteps.STRIKE_LINE:
                    // Reverses POCKET: the desc values go back to zero and the first pin set is
                    // equipped again.
                    test.ballDrag.GetComponent<DragManager>().rangeDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().startDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().endDesc = 0;

                    var pins2 = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PINS);
                    pins2[0].isEquip = true;
                    pins2[1].isEquip = false;
                    var pin2 = ClientItemManager.getShopItem(pins2[0]);
                    InventaryData._instance.preparePinRenderer((mdl_Shop_Item_Pins)pin2);

                    CloseStep();

                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_FIRSTBALL_SHOT, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);

                    SetStep(TutorialSteps.TAKE_BALL);
                    break;
                case TutorialSteps.TAKE_BALL:
                    this.CloseStep();
                    SetStep(TutorialSteps.BALL_SELECT);
                    test.selectBall();

                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_DIALOG2_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);

                    break;
                case TutorialSteps.BALL_SELECT:
                    CloseStep();
                    SetStep(TutorialSteps.STRIKE_LINE3);


                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_RACK_BALL_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    break;
                case TutorialSteps.STRIKE_LINE1:
                    test.ballDrag.GetComponent<DragManager>().startDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().endDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().rangeDesc = 0;
                    CloseStep();
                    break;
                case TutorialSteps.STRIKE_LINE3:
                    CloseStep();
                    break;
                case TutorialSteps.NEW_LEVEL:
                    this.CloseStep();
                    SetStep(TutorialSteps.GO_TO_PROFILE);
                    TutorialManager.lvl = 1;
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_LVL1_UP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    break;
                case TutorialSteps.GO_TO_PROFILE:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PROFILE_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    SetStep(TutorialSteps.APPLY_POINT);
                    break;
                case TutorialSteps.APPLY_POINT:
                    this.CloseStep();
                    //Profile point
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_STRENGTH_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    // Setting SPEED and calling ApplyState straight away runs the SPEED case in
                    // the same call. APPLY_POINT therefore logs both STRENGTH_TAP and SAVE_TAP,
                    // closes the menu and ends on PROSHOP, never showing STRENGTH or SPEED.
                    SetStep(TutorialSteps.SPEED);
                    ApplyState();
                    break;
                case TutorialSteps.STRENGTH:
                    this.CloseStep();
                    SetStep(TutorialSteps.SPEED);
                    break;
                case TutorialSteps.SPEED:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_SAVE_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();

                    test.floatingMenuManager.closeClick();

                    SetStep(TutorialSteps.PROSHOP);
                    break;
                case TutorialSteps.PROSHOP:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PROSHOP_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.PROSHOP_BALL);
                    break;
                case TutorialSteps.PROSHOP_BALL:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PROSHOP_BALLS, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.SELECT_BALL_TO_BUY);
                    break;
                case TutorialSteps.SELECT_BALL_TO_BUY:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_BALL_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.HOOK_LENGTH_DISC);
                    clickToApply = true;
                    break;
                case TutorialSteps.HOOK_LENGTH_DISC:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_BALL_DIALOG1_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.LENGTH_DISC);
                    break;
                case TutorialSteps.HOOK_DISC:
                    this.CloseStep();
                    SetStep(TutorialSteps.BUY_BALL);
                    break;
                case TutorialSteps.LENGTH_DISC:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_BALL_DIALOG2_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.BUY_BALL);
                    break;
                // After the purchase it closes the menu and moves to sub-mode TUTORIAL_4 for the
                // stroker steps.
                case TutorialSteps.BUY_BALL:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_BALL_BUY, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    test.floatingMenuManager.closeClick();
                    SetStep(TutorialSteps.ADDED_STROKER);
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_4);
                    break;
                case TutorialSteps.ADDED_STROKER:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_NEWSTYLE_TAP, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    SetStep(TutorialSteps.START_PRACTICE);
                    break;
                case TutorialSteps.START_PRACTICE:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PRACTICE, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    // The ball is chosen while in TUTORIAL_TRYRELEASE. The sub-mode then returns
                    // to TUTORIAL_4 before SHOW_BALL_RELEASE is shown.
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_TRYRELEASE);
                    test.floatingMenuManager.deactivateFloatingMenu();
                    test.selectBall();
                    test.chooseBall(ClientItemManager.getBallsOnReturner().Keys.Last());
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_4);
                    SetStep(TutorialSteps.SHOW_BALL_RELEASE);
                    break;
                case TutorialSteps.SHOW_BALL_RELEASE:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PRACTICE_RELEASE, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.SET_STROKER);
                    break;
                case TutorialSteps.SET_TWOHANDED_STYLE:
                    this.CloseStep();
                    SetStep(TutorialSteps.SET_RELEASE);
                    break;
                case TutorialSteps.SET_RELEASE:
                    this.CloseStep();
                    SetStep(TutorialSteps.SET_RELEASE_2);
                    break;
                case TutorialSteps.SET_RELEASE_2:
                    this.CloseStep();
                    SetStep(TutorialSteps.SET_RELEASE_3);
                    break;
                case TutorialSteps.SET_RELEASE_3:
                    this.CloseStep();
                    test.floatingMenuManager.closeClick();
                    test.infoManager.switchOnePlayer();
                    test.selectBall();
                    test.chooseBall(ClientItemManager.getBallsOnReturner().Keys.Last());
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_TRYRELEASE);
                    break;
                case TutorialSteps.SET_STROKER:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PRACTICE_APPLY, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    SetStep(TutorialSteps.SET_RELEASE_STROKER);
                    break;
                case TutorialSteps.SET_RELEASE_STROKER:
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_PRACTICE_SHOT, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    this.CloseStep();
                    SetStep(TutorialSteps.APPLY_STROKER);
                    break;
                case TutorialSteps.APPLY_STROKER:
                    this.CloseStep();
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_TRYRELEASE);
                    test.floatingMenuManager.closeClick();
                    test.infoManager.switchOnePlayer();
                    test.selectBall();
                    test.chooseBall(ClientItemManager.getBallsOnReturner().Keys.Last());
                    GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_TRYRELEASE);
                    // Restricts the drag to desc values between 0.385 and 0.282 with range 0.05
                    // for the STRIKE_LINE1 throw. STRIKE_LINE1 and FINISH set them back to zero.
                    test.ballDrag.GetComponent<DragManager>().startDesc = 0.385f;
                    test.ballDrag.GetComponent<DragManager>().endDesc = 0.282f;
                    test.ballDrag.GetComponent<DragManager>().rangeDesc = 0.05f;
                    test.ballDrag.GetComponent<DragManager>().applyRange();
                    SetStep(TutorialSteps.STRIKE_LINE1);
                    break;
                // Skips the ONE_ON_ONE_CHECK and ONE_ON_ONE_ANY_PLACE steps and goes straight to
                // FINISH.
                case TutorialSteps.ONE_TO_ONE_SELECT:
                    this.CloseStep();
                    param = new Dictionary<TypeData, object>();
                    param.Add(TypeData.CC_TUTORIAL_ONEONONE, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_TUTORIAL, param);
                    SetStep(TutorialSteps.FINISH);
                    break;
                case TutorialSteps.ONE_ON_ONE_CHECK:
                    this.CloseStep();
                    SetStep(TutorialSteps.ONE_ON_ONE_ANY_PLACE);
                    break;
                case TutorialSteps.ONE_ON_ONE_ANY_PLACE:
                    this.CloseStep();
                    SetStep(TutorialSteps.FINISH);
                    break;
                // Clears the drag desc values here, because closeTutorial does not touch them.
                case TutorialSteps.FINISH:
                    test.ballDrag.GetComponent<DragManager>().startDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().endDesc = 0;
                    test.ballDrag.GetComponent<DragManager>().rangeDesc = 0;
                    CloseStep();
                    closeTutorial();
                    break;
            }
        }

        /// <summary>
        /// Single throws unless steps holds exactly one entry for the step, and that entry's
        /// stepCanvas must be set. The previous canvas is not hidden here, so callers run CloseStep
        /// first.
        /// </summary>
        public void SetStep(TutorialSteps step)
        {
            currentStep = steps.Single(x => x.typeOfStep == step);
            currentStep.stepCanvas.gameObject.SetActive(true);
        }

        /// <summary>
        /// Tolerates the canvas-less NONE Step that it creates itself, so calling it twice in a row
        /// only hides one canvas.
        /// </summary>
        public void CloseStep()
        {
            if (currentStep.stepCanvas != null)
            {
                currentStep.stepCanvas.gameObject.SetActive(false);
            }
            currentStep = new TutorialManager.Step();
            currentStep.typeOfStep = TutorialManager.TutorialSteps.NONE;
        }

        /// <summary>
        /// Must be started with StartCoroutine. It waits in real time, unaffected by
        /// Time.timeScale, then advances whatever step is current at that moment, not the one that
        /// was current when it started.
        /// </summary>
        public IEnumerator WaitAndApply(float sec)
        {
            yield return new WaitForSecondsRealtime(sec);
            ApplyState();
        }
    }
}
