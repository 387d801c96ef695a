/*
 * Drives the in-match bowling HUD. It decides which menu buttons, pin indicators, ball slots,
 * replay buttons and settings panels are visible from the game mode and the player's location in
 * the scene. It also routes button clicks to analytics events, the floating menu or the
 * RunPsycsTest game object. It subscribes to static events on RunPsycsTest, GameParams,
 * FloatingMenu, BowlingGameManager and DragManager while enabled, and most of those handlers end
 * up in HandlelocationChange, which rebuilds the whole layout. The menu canvas and its raycaster
 * are always switched together, so a hidden menu also stops taking clicks. A replayPlayed flag
 * hides the quick-replay button after a match replay has played, until the next throw ends.
 */
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using Models;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Managers.Bowling
{
    public class MainMenuButtonMan : MonoBehaviour
    {
        public GameObject button;

        public GameObject buttonSet;

        public FloatingMenu floatingMenu;

        public Canvas menu;

        public GraphicRaycaster menuRaycaster;

        public OpponentLeft opponentleft;

        public Canvas quick;

        public PopupLeaveMatch leavematch;

        public GameObject proshop;

        public GameObject oil;

        public GameObject pinObj;

        public GameObject pinObjBack;

        public GameObject replayer;

        public GameObject ballObj;

        public GameObject settings;

        public GameObject setttingsPractice;

        public GameObject settingsOnline;

        public GameObject quickReplay;

        public Canvas menuCanvas;

        public List<GameObject> pins;

        public List<GameObject> pinsBack;

        public List<LoadDLCIconuGUI> balls;

        public Slider start;

        public Slider end;

        public Slider range;

        public QuickReplayManager quickMan;

        public DragManager dragManager;

        /// <summary>
        /// Set only when a compete-mode quick replay has started. It is cleared on enable and at
        /// the end of each throw. While it is true, the layout code keeps the quick-replay button
        /// hidden.
        /// </summary>
        private bool replayPlayed;

        /// <summary>
        /// Turns off both drawing and hit-testing of the menu canvas, so invisible buttons cannot
        /// be clicked.
        /// </summary>
        private void disableCanvas()
        {
            menu.enabled = false;
            menuRaycaster.enabled = false;
        }

        private void enableCanvas()
        {
            menu.enabled = true;
            menuRaycaster.enabled = true;
        }

        /// <summary>
        /// The flag is reset and the handlers subscribed before the layout is built. That way the
        /// first HandlelocationChange sees a fresh replay state, and events raised afterwards are
        /// not missed. CloseSettings runs after the layout pass, so the settings button is active
        /// and both settings panels start closed.
        /// </summary>
        private void OnEnable()
        {
            replayPlayed = false;
            RunPsycsTest.playMultiplayerEnd += RunPsycsTest_playMultiplayerEnd;
            RunPsycsTest.playMultiplayerStart += RunPsycsTest_playMultiplayerStart;
            GameParams.locationChange += HandlelocationChange;
            FloatingMenu.showFloatingMenu += FloatingMenu_showFloatingMenu;
            enableCanvas();
            HandlelocationChange();
            CloseSettings();
            BowlingGameManager.isOpponentLeft += BowlingGameManager_isOpponentLeft;
            RunPsycsTest.kegsupdate += RunPsycsTest_kegsupdate;
            RunPsycsTest.endQuick += RunPsycsTest_endQuick;
            RunPsycsTest.throughtEndEvent += RunPsycsTest_throughtEndEvent;
            DragManager.dragchange += DragManager_dragchange;
        }

        /// <summary>
        /// Records that the opponent left, so every later BALL_RETURNER layout reopens the popup.
        /// If the player is already at the ball returner, the popup opens immediately.
        /// </summary>
        private void BowlingGameManager_isOpponentLeft(int obj)
        {
            opponentleft.ShowOpponent = true;
            if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER) opponentleft.OnOpen();
        }

        /// <summary>
        /// Hides the quick-replay button while a multiplayer playback runs. The end event rebuilds
        /// the layout, which decides again whether to show it.
        /// </summary>
        private void RunPsycsTest_playMultiplayerStart()
        {
            quickReplay.SetActive(false);
        }

        private void RunPsycsTest_playMultiplayerEnd()
        {
            HandlelocationChange();
        }

        /// <summary>
        /// A finished throw clears replayPlayed, so the new throw's quick replay can be offered
        /// again. The layout is then rebuilt.
        /// </summary>
        private void RunPsycsTest_throughtEndEvent(int obj)
        {
            replayPlayed = false;
            HandlelocationChange();
        }

        /// <summary>
        /// Stops the quick-replay animation and hides its canvas. This undoes what the quick-replay
        /// methods enable.
        /// </summary>
        private void RunPsycsTest_endQuick()
        {
            quickMan.disableAnim();
            quick.enabled = false;
        }

        /// <summary>
        /// Only logs an analytics event. Fun and compete modes use different keys, and any other
        /// mode sends nothing.
        /// </summary>
        public void sendStatsMenuClick()
        {
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_PRACTICE_MENU, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    break;
                }
                case GameModes.COMPETE:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_MATCH_MENU, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    break;
                }
            }
        }

        /// <summary>
        /// Each of the three slider handlers writes one value into the DragManager and calls
        /// updateZone at once, so the change takes effect while the slider moves. The sliders are
        /// only visible when SwitchBallReleaseParameters has enabled them.
        /// </summary>
        public void startValueChange(float v)
        {
            dragManager.startDesc = v;
            dragManager.updateZone();
        }

        public void endValueChange(float v)
        {
            dragManager.endDesc = v;
            dragManager.updateZone();
        }

        public void rangeValueChange(float v)
        {
            dragManager.rangeDesc = v;
            dragManager.updateZone();
        }

        /// <summary>
        /// Only acts at the start position. A true argument hides the menu; a false argument
        /// restores it unless the game is in tutorial mode. The menu.enabled checks skip redundant
        /// switches when the canvas is already in the target state.
        /// </summary>
        private void DragManager_dragchange(bool obj)
        {
            if (GameParams.playerLocation == PLAYER_STATE.START_POS)
            {
                if (!obj)
                {
                    if (!menu.enabled && GameParams.getGameMode() != GameModes.TUTORIAL) enableCanvas();
                }
                else
                {
                    if (menu.enabled) disableCanvas();
                }
            }
        }

        /// <summary>
        /// The settings button is hidden and replaced by the panel for the current mode. In any
        /// other mode the button is still hidden, but neither panel is shown.
        /// </summary>
        public void OpenSettings()
        {
            settings.SetActive(false);
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_PRACTICE_MENU_SETTINGS, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    setttingsPractice.SetActive(true);
                    settingsOnline.SetActive(false);
                    break;
                }
                case GameModes.COMPETE:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_MATCH_SETTINGS, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    setttingsPractice.SetActive(false);
                    settingsOnline.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Reverses OpenSettings by closing both panels and showing the settings button again.
        /// </summary>
        public void CloseSettings()
        {
            setttingsPractice.SetActive(false);
            settingsOnline.SetActive(false);
            settings.SetActive(true);
        }

        /// <summary>
        /// Each of the first ten entries controls one pin in both the front and the back indicator
        /// lists. A value of 1 shows the pin; any other value hides it. The array and both lists
        /// must hold at least ten entries.
        /// </summary>
        private void RunPsycsTest_kegsupdate(int[] obj)
        {
            for (var i = 0; i < 10; i++)
            {
                if (obj[i] == 1)
                {
                    pins[i].gameObject.SetActive(true);
                    pinsBack[i].gameObject.SetActive(true);
                }
                else
                {
                    pins[i].gameObject.SetActive(false);
                    pinsBack[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unsubscribes every event that OnEnable subscribes.
        /// </summary>
        private void OnDisable()
        {
            RunPsycsTest.playMultiplayerEnd -= RunPsycsTest_playMultiplayerEnd;
            RunPsycsTest.playMultiplayerStart -= RunPsycsTest_playMultiplayerStart;
            RunPsycsTest.endQuick -= RunPsycsTest_endQuick;
            GameParams.locationChange -= HandlelocationChange;
            FloatingMenu.showFloatingMenu -= FloatingMenu_showFloatingMenu;
            RunPsycsTest.kegsupdate -= RunPsycsTest_kegsupdate;
            DragManager.dragchange -= DragManager_dragchange;
            BowlingGameManager.isOpponentLeft -= BowlingGameManager_isOpponentLeft;
            RunPsycsTest.throughtEndEvent -= RunPsycsTest_throughtEndEvent;
        }

        /// <summary>
        /// The floating menu is closed first. The view is then moved according to the current
        /// location: both the ball returner and the bottom monitor go to the top screen, and the
        /// replayer location is reset after a multiplayer replay. Other locations skip straight to
        /// opening the replay interface.
        /// </summary>
        public void ShowReplay()
        {
            var dictionary = new Dictionary<TypeData, object>();
            dictionary.Add(TypeData.CC_PRACTICE_MENU_REPLAYER, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
            floatingMenu.deactivateFloatingMenu();
            switch (GameParams.playerLocation)
            {
                case PLAYER_STATE.BALL_RETURNER:
                case PLAYER_STATE.BUTTOM_MONITOR:
                {
                    floatingMenu.dataObject.switchToTopScreenFromSmall();
                    break;
                }
                case PLAYER_STATE.REPLAYER:
                {
                    floatingMenu.dataObject.resetAfterMultiplayerReplay();
                    break;
                }
            }

            floatingMenu.dataObject.ShowReplayInterface(false);
        }

        /// <summary>
        /// Moves the view to the top screen from any location, then starts ball selection.
        /// </summary>
        public void toBallReturner()
        {
            floatingMenu.dataObject.toTopScreenFromAny();
            floatingMenu.dataObject.selectBall();
        }

        /// <summary>
        /// Fills the four ball slots with the equipped balls, in list order. Example: with six
        /// equipped balls, num is capped at 4, all four slots are shown and the hiding loop does
        /// not run. With two equipped balls, slots 0 and 1 are shown and slots 2 and 3 are hidden.
        /// The balls list must hold at least four entries.
        /// </summary>
        public void manageBalls()
        {
            var list = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_BALL).Where(x => x.isEquip).ToList();
            int num;
            if (list.Count > 4)
                num = 4;
            else
                num = list.Count;
            if (num > 0)
            {
                for (var i = 0; i < num; i++)
                {
                    balls[i].gameObject.SetActive(true);
                    // A slot is still shown when its shop item is missing or has no icon DLC (-1).
                    // It then just keeps whatever image it had before.
                    var mdl_Shop_Item_Ball = (mdl_Shop_Item_Ball) ClientItemManager.getShopItemById(list[i].item_id);
                    if (mdl_Shop_Item_Ball != null)
                    {
                        var dLC = mdl_Shop_Item_Ball.getDLC(DLC_TYPE.DLC_ICON, DLC_SUB_TYPE.DLCST_NONE);
                        if (dLC != -1)
                            balls[i].prepareImage(dLC);
                    }
                }
            }

            for (var j = num; j < 4; j++)
                balls[j].gameObject.SetActive(false);
        }

        /// <summary>
        /// The leave-match popup is closed in both cases. When the floating menu opens, the
        /// opponent-left popup closes, the HUD is hidden and any quick-replay animation stops. When
        /// it closes, the debug sliders are shown if the player debug flag is on, or otherwise
        /// according to the project's DebugUIEnable setting, and the layout is rebuilt.
        /// </summary>
        private void FloatingMenu_showFloatingMenu(bool obj)
        {
            leavematch.gameObject.SetActive(false);
            if (obj)
            {
                opponentleft.OnClose();
                disableCanvas();
                quickMan.disableAnim();
                quick.enabled = false;
            }
            else
            {
                if (PlayerManager.getDebug())
                    SwitchBallReleaseParameters(true);
                else
                    SwitchBallReleaseParameters(ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable);
                HandlelocationChange();
            }
        }

        /// <summary>
        /// Switches the start, end and range sliders that feed the DragManager handlers together.
        /// </summary>
        private void SwitchBallReleaseParameters(bool enabled)
        {
            start.gameObject.SetActive(enabled);
            end.gameObject.SetActive(enabled);
            range.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Central layout pass. While the floating menu is showing, only the canvas is hidden.
        /// Otherwise the mode decides the mode-specific buttons, then the player location decides
        /// the rest. Tutorial mode hides the canvas and returns before any location handling.
        /// </summary>
        private void HandlelocationChange()
        {
            if (FloatingMenu.isShow)
                disableCanvas();
            else
            {
                // The replayer button is hidden in compete mode. In other modes it follows the
                // isThrough flag of the first throw of the first frame of player one's last game.
                // If there is no player-one session, the button keeps its previous state.
                if (GameParams.getGameMode() == GameModes.COMPETE)
                {
                    replayer.SetActive(false);
                }
                else if (floatingMenu.dataObject.infoManager.session_pl1 != null)
                {
                    var condition = floatingMenu
                        .dataObject.infoManager.session_pl1.getLastGame().frames[0].frameModel.isThrough[0];
                    if (condition)
                        replayer.SetActive(true);
                    else
                        replayer.SetActive(false);
                }

                buttonSet.SetActive(true);
                switch (GameParams.getGameMode())
                {
                    case GameModes.FUN:
                    {
                        proshop.SetActive(true);
                        oil.SetActive(true);
                        break;
                    }
                    case GameModes.COMPETE:
                    {
                        proshop.SetActive(false);
                        oil.SetActive(false);
                        break;
                    }
                    case GameModes.TUTORIAL:
                    {
                        disableCanvas();
                        return;
                    }
                    // Modes other than fun, compete and tutorial hide the settings button here.
                    // The upper screen, start position and ball returner cases below turn it back
                    // on.
                    default:
                    {
                        proshop.SetActive(false);
                        oil.SetActive(false);
                        settings.SetActive(false);
                        break;
                    }
                }

                switch (GameParams.playerLocation)
                {
                    // The upper screen shows the main button and settings but hides the pin and
                    // ball widgets.
                    case PLAYER_STATE.UPPER_SCREEN:
                    {
                        enableCanvas();
                        settings.SetActive(true);
                        button.SetActive(true);
                        pinObj.SetActive(false);
                        ballObj.SetActive(false);
                        // The quick-replay button appears only when a last replay name exists and
                        // no compete quick replay has played since the last throw ended.
                        if (!string.IsNullOrEmpty(floatingMenu.infoManager.getLastReplayName()) && !replayPlayed)
                            quickReplay.SetActive(true);
                        else
                            quickReplay.SetActive(false);
                        pinObjBack.SetActive(false);
                        manageBalls();

                        // Only in the Windows standalone player: the first child's button click is
                        // fired from code, hit-testing on the second child's image is turned off,
                        // and that child's animator is sped up 10000 times so its animation
                        // reaches its end almost at once.
                        if (Application.platform == RuntimePlatform.WindowsPlayer)
                        {
                            button.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
                            button.transform.GetChild(1).GetComponent<Image>().raycastTarget = false;
                            button.transform.GetChild(1).GetComponent<Animator>().speed = 10000f;
                        }

                        break;
                    }
                    // The pin deck keeps the canvas but hides the main button and both the pin and
                    // ball widgets.
                    case PLAYER_STATE.ON_PINDECK:
                    {
                        enableCanvas();
                        pinObj.SetActive(false);
                        ballObj.SetActive(false);
                        button.SetActive(false);
                        if (!string.IsNullOrEmpty(floatingMenu.infoManager.getLastReplayName()) && !replayPlayed)
                            quickReplay.SetActive(true);
                        else
                            quickReplay.SetActive(false);
                        pinObjBack.SetActive(false);
                        manageBalls();
                        break;
                    }
                    // The start position is the only location that shows the front pin indicators
                    // and the ball widget. The quick-replay button is always hidden there.
                    case PLAYER_STATE.START_POS:
                    {
                        enableCanvas();
                        pinObj.SetActive(true);
                        ballObj.SetActive(true);
                        button.SetActive(true);
                        settings.SetActive(true);
                        quickReplay.SetActive(false);
                        pinObjBack.SetActive(false);
                        manageBalls();

                        // A G_LEFT_HAND value of 0 anchors the ball widget to the bottom-right
                        // corner, offset (-26, 82). Any other value anchors it to the bottom-left
                        // corner, offset (136, 82). Min and max anchors are set to the same
                        // corner, so the widget does not stretch.
                        if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
                        {
                            ballObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-26f, 82f);
                            ballObj.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                            ballObj.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                        }
                        else
                        {
                            ballObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(136f, 82f);
                            ballObj.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
                            ballObj.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                        }

                        if (Application.platform == RuntimePlatform.WindowsPlayer)
                        {
                            button.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
                            button.transform.GetChild(1).GetComponent<Image>().raycastTarget = false;
                            button.transform.GetChild(1).GetComponent<Animator>().speed = 10000f;
                        }

                        break;
                    }
                    // The ball returner is the only location that shows the back pin indicators.
                    // It also reopens the opponent-left popup once the opponent has been flagged
                    // as gone.
                    case PLAYER_STATE.BALL_RETURNER:
                    {
                        if (opponentleft.ShowOpponent)
                            opponentleft.OnOpen();
                        enableCanvas();
                        settings.SetActive(true);
                        ballObj.SetActive(false);
                        pinObj.SetActive(false);
                        button.SetActive(true);
                        if (!string.IsNullOrEmpty(floatingMenu.infoManager.getLastReplayName()) && !replayPlayed)
                            quickReplay.SetActive(true);
                        else
                            quickReplay.SetActive(false);
                        pinObjBack.SetActive(true);
                        manageBalls();
                        if (Application.platform == RuntimePlatform.WindowsPlayer)
                        {
                            button.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
                            button.transform.GetChild(1).GetComponent<Image>().raycastTarget = false;
                            button.transform.GetChild(1).GetComponent<Animator>().speed = 10000f;
                        }

                        break;
                    }
                    // Any other location hides the whole menu.
                    default:
                    {
                        disableCanvas();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes two handlers again, in addition to OnDisable. Removing a handler that is no
        /// longer attached leaves a C# event unchanged.
        /// </summary>
        private void OnDestroy()
        {
            GameParams.locationChange -= HandlelocationChange;
            FloatingMenu.showFloatingMenu -= FloatingMenu_showFloatingMenu;
        }

        /// <summary>
        /// In compete mode, the main-menu button only opens the leave-match confirmation; Leave or
        /// DontLeave finish that flow. In other modes it opens the floating menu directly.
        /// </summary>
        public void buttonClick()
        {
            switch (GameParams.getGameMode())
            {
                case GameModes.COMPETE:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_MATCH_MENU_MAIN_MENU, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    TryLeaveMatch();
                    break;
                }
                default:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.CC_PRACTICE_MENU_MAIN_MENU, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    floatingMenu.activateFloatingMenu(true);
                    break;
                }
            }
        }

        public void proshopButtonClick()
        {
            floatingMenu.activateFloatingMenu(true);
            floatingMenu.showWindow(typeof(ProshopManager));
        }

        private void TryLeaveMatch()
        {
            leavematch.gameObject.SetActive(true);
        }

        /// <summary>
        /// The floating-menu flags are set before showWindow, so they are already in place when the
        /// oil window opens. OpenArsenal below uses the same order, but without the
        /// SetDontShowDisconnect call.
        /// </summary>
        public void OpenOil()
        {
            var dictionary = new Dictionary<TypeData, object>();
            dictionary.Add(TypeData.CC_PRACTICE_MENU_OIL, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
            floatingMenu.activateFloatingMenu(true, true, null);
            floatingMenu.SetDontShowDisconnect();
            floatingMenu.onCloseHide = true;
            floatingMenu.showWindow(typeof(PracticeOil));
        }

        public void OpenArsenal()
        {
            var dictionary = new Dictionary<TypeData, object>();
            dictionary.Add(TypeData.CC_PRACTICE_MENU_ARSENAL, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
            floatingMenu.activateFloatingMenu(true, true, null);
            floatingMenu.onCloseHide = true;
            floatingMenu.showWindow(typeof(ArsenalBallManager));
        }

        /// <summary>
        /// The confirmation popup is hidden after the exit request, on the "yes" path of the flow
        /// started by TryLeaveMatch.
        /// </summary>
        public void Leave()
        {
            var dictionary = new Dictionary<TypeData, object>();
            dictionary.Add(TypeData.CC_MATCH_MENU_MAIN_MENU_YES, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
            BowlingGameManager.TryExitGame();
            leavematch.gameObject.SetActive(false);
        }

        public void DontLeave()
        {
            var dictionary = new Dictionary<TypeData, object>();
            dictionary.Add(TypeData.CC_MATCH_MENU_MAIN_MENU_NO, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
            leavematch.gameObject.SetActive(false);
        }

        /// <summary>
        /// Logs the mode-specific event, then plays the replay. In any mode other than fun or
        /// compete, nothing is logged or played.
        /// </summary>
        public void playQuickReplay()
        {
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.PRACTICE_QUICK_REPLAY, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dictionary);
                    playQuickReplayFun();
                    break;
                }
                case GameModes.COMPETE:
                {
                    var dictionary = new Dictionary<TypeData, object>();
                    dictionary.Add(TypeData.MATCH_QUICK_REPLAY, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
                    playQuickReplayCompete();
                    break;
                }
            }
        }

        /// <summary>
        /// Only a successful start of the in-scene replay changes the HUD. Setting replayPlayed
        /// keeps the quick-replay button hidden across later layout passes until the current throw
        /// ends.
        /// </summary>
        private void playQuickReplayCompete()
        {
            {
                if (floatingMenu.dataObject.playQuickReplayInScene())
                {
                    replayPlayed = true;
                    quickReplay.SetActive(false);
                    quick.enabled = true;
                    quickMan.enableAnim();
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Unlike the compete path, this does not set replayPlayed or hide the button, so a
        /// practice quick replay can be started again.
        /// </summary>
        private void playQuickReplayFun()
        {
            if (floatingMenu.dataObject.playQuickReplayInScene())
            {
                quick.enabled = true;
                quickMan.enableAnim();
            }
            else
            {
            }
        }
    }
}
