/*
 * Decides which of two top canvases shows, the main scoreboard canvas or the timer canvas, each
 * toggled with its raycaster so hidden UI takes no clicks. Visibility follows the player location
 * through GameParams.locationChange and is overridden while the floating menu is open. It is also
 * rechecked every frame for the post-game popup. Turn starts and game end make timerManager reload
 * its timers, avatars and badges. Handlers are subscribed in OnEnable and removed in OnDisable.
 */
using System;
using Managers.Bowling;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class TopUIManager : MonoBehaviour
    {
        /// <summary>
        /// True while the floating menu is open; location changes are ignored then.
        /// </summary>
        public bool ShowFloat;

        /// <summary>
        /// Shown only while the post-game popup asks for the top UI over the floating menu.
        /// </summary>
        public GameObject blockWindow;

        public Canvas canvas;

        public GraphicRaycaster raycaster;

        public Canvas canvasTimer;

        public GraphicRaycaster raycasterTimer;

        public FramesManager framesManager;

        public TimerManager timerManager;

        public FloatingMenu menu;

        public void disableCanvas()
        {
            this.canvas.enabled = false;
            this.raycaster.enabled = false;
        }

        public void enableCanvas()
        {
            this.canvas.enabled = true;
            this.raycaster.enabled = true;
        }

        public void disableCanvasTimer()
        {
            this.canvasTimer.enabled = false;
            this.raycasterTimer.enabled = false;
        }

        public void enableCanvasTimer()
        {
            this.canvasTimer.enabled = true;
            this.raycasterTimer.enabled = true;
        }

        public void OnEnable() {

            // Applied once on enable so the canvases match the current location before any event
            // arrives.
            HandlelocationChange();
            FloatingMenu.showFloatingMenu += new Action<bool>(this.FloatingMenu_showFloatingMenu);

            GameParams.locationChange += new Action(this.HandlelocationChange);
            Managers.Bowling.BowlingGameManager.isTurnIn += new TurnEvtHandler(this.BowlingGameManager_isTurnIn);

            BowlingGameManager.endgame += new Action(this.BowlingGameManager_endgame);
        }

        private void BowlingGameManager_endgame()
        {

            timerManager.Set();
        }

        private void BowlingGameManager_isTurnIn(int i, int j, Models.mdl_Frame f, TURN_STATUS_EV s, bool end)
        {
            // Only the start of a turn resets the timers; other turn statuses are ignored.
            if (s == TURN_STATUS_EV.TSE_START)
            {
                timerManager.Set();
            }
        }

        public void Update()
        {


            // Polled every frame: while the floating menu holds the post-game popup, showTOPUI
            // alone decides whether the main canvas and block window show, and the timer canvas
            // stays off.
            if (this.ShowFloat && this.menu.cWindow is HTHPostGamePopups)
            {
                if (HTHPostGamePopups.showTOPUI)
                {

                    this.enableCanvas();
                    this.disableCanvasTimer();
                    this.blockWindow.SetActive(true);
                }
                else
                {
                    this.disableCanvas();
                    this.disableCanvasTimer();
                    this.blockWindow.SetActive(false);
                }
            }
            else
            {
                // Any other floating window keeps both canvases hidden; with the menu closed,
                // canvases are left to the location handler and only the block window is hidden.
                if (this.ShowFloat && !(this.menu.cWindow is HTHPostGamePopups))
                {
                    this.disableCanvas();
                    this.disableCanvasTimer();
                }
                this.blockWindow.SetActive(false);
            }
        }

        public void OnDisable() {
            // Removing a newly built delegate works because C# delegate removal matches on target
            // and method, not on the delegate instance.
            FloatingMenu.showFloatingMenu -= new Action<bool>(this.FloatingMenu_showFloatingMenu);
            GameParams.locationChange -= new Action(this.HandlelocationChange);
            BowlingGameManager.isTurnIn -= new TurnEvtHandler(this.BowlingGameManager_isTurnIn);

            BowlingGameManager.endgame -= new Action(this.BowlingGameManager_endgame);
        }

        private void HandlelocationChange()
        {
            // Skipped while the floating menu is open; closing it calls this again to restore the
            // location layout.
            if (!this.ShowFloat)
            {
                switch (GameParams.playerLocation)
                {
                    case PLAYER_STATE.UPPER_SCREEN:

                        this.enableCanvas();
                        this.disableCanvasTimer();
                        break;

                    case PLAYER_STATE.ON_PINDECK:

                        this.enableCanvas();
                        this.disableCanvasTimer();
                        break;

                    // At the start position or while throwing, the scoreboard hides; only COMPETE
                    // mode shows the timer canvas.
                    case PLAYER_STATE.START_POS:
                    case PLAYER_STATE.THROWING:
                        switch (GameParams.getGameMode())
                        {
                            default:

                                this.disableCanvas();
                                this.disableCanvasTimer();
                                break;

                            case GameModes.COMPETE:

                                this.disableCanvas();
                                this.enableCanvasTimer();
                                break;
                        }
                        break;

                    case PLAYER_STATE.BALL_RETURNER:

                        this.enableCanvas();
                        this.disableCanvasTimer();

                        break;

                    default:

                        this.disableCanvas();
                        this.disableCanvasTimer();

                        break;
                }
            }
        }

        /// <summary>
        /// obj true means the menu opened, so both canvases hide; false restores the layout for the
        /// current location.
        /// </summary>
        private void FloatingMenu_showFloatingMenu(bool obj)
        {
            if (obj)
            {
                this.ShowFloat = true;
                this.disableCanvas();
                this.disableCanvasTimer();
            }
            else
            {
                this.ShowFloat = false;
                this.HandlelocationChange();
            }
        }
    }
}
