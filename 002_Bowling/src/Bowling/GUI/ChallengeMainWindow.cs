/*
 * Shows the active challenge rooms as a paged scroll list and passes the player's actions on each
 * room to ChallengeManager. Init wires up the scroll view, particles, reward toggle and manager
 * events, loads and sorts the challenges into _challengeData, then pages to the room last played.
 * Hide removes each of those subscriptions and drops the data. Cells read their data through the
 * data-source methods, get their click handlers in CellWillDraw and lose them in CellWillHide,
 * while the current page decides which room the particles, reward panel and remembered room refer
 * to.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Models;
using UISystem;
using Managers;
using Common;

namespace Bowling.GUI
{
    /// <summary>
    /// Main window of the challenge rooms.
    /// </summary>
    public class ChallengeMainWindow : FloatinMenuWnd, IScrollViewDelegate, IScrollViewDataSource
    {
        #region UI components

        [Header("ChallengeMainWindow")]

        [SerializeField] private UIDynamicScrollView _roomScroll;
        /// <summary>
        /// Particles that play only while the current page's room has the player in it with no
        /// tickets left; see UpdateParticles.
        /// </summary>
        [SerializeField] private ParticleSystem _particles;
        [SerializeField] private Canvas _subCanvas;
        /// <summary>
        /// Per-room visuals, looked up by room_id when a cell is filled.
        /// </summary>
        [SerializeField] private HTHRoomData _visualData;
        [SerializeField] private UIButton _btnRewards;
        [SerializeField] private ChallengeRewardArrow _rewardArrow;
        /// <summary>
        /// Reward panel toggled by _btnRewards and filled with the rewards of the room on the
        /// current page.
        /// </summary>
        [SerializeField] private ChallengeRewardsWindow _rewardWindow;

        #endregion

        #region privates

        /// <summary>
        /// Cell whose info panel is open; it is hidden and cleared when the scroll starts, when
        /// another cell is picked or when its leaderboard closes.
        /// </summary>
        private ChallengeRoomCell _selectedRoom;

        /// <summary>
        /// Sorted copy of the active challenges; scroll indices and each cell's Id index into it.
        /// It is null before Init and after Hide, and GetCellsCount reports 0 then.
        /// </summary>
        private List<mdl_Protocol_Challenge_Data> _challengeData;

        //remembering the last opened level
        private int lastOpenedLevelID
        {
            // Room id of the last game started, kept in PlayerPrefs under "last_challenge" so it
            // survives restarts; reads 0 when nothing was saved.
            get { return PlayerPrefs.GetInt("last_challenge", 0); }
            set { PlayerPrefs.SetInt("last_challenge", value); }
        }

        #endregion

        #region FloatinMenuWnd implementation

        public override void Init()
        {
            // init scroll view
            _roomScroll.Setup(this, this);
            _roomScroll.SetPool(ResourceSystemScrollPool.InstanceForCurrentScene());
            _roomScroll.OnScrollStart += HandleScrollStarted;
            _roomScroll.OnScrollStop += HandleScrollStoped;

            // Starts with the particles cleared; UpdateParticles decides whether they run once the
            // table has loaded.
            _particles.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            _subCanvas.enabled = true;

            // Sizing the particle shape to the window rect spreads emission over the whole window,
            // e.g. a 1080x1920 rect gives a shape scale of (1080, 1920, 0).
            var wndSize = (transform as RectTransform).rect.size;

            var shape = _particles.shape;
            shape.scale = new Vector3(wndSize.x, wndSize.y, 0);

            _rewardWindow.gameObject.SetActive(false);
            _rewardArrow.ShowNormalState();
            _btnRewards.OnClick += HandleRewardClicked;

            // subscribe to data updated event
            ChallengeManager.OnChallengeDataUpdated += HandleChallengeDataUpdated;
            ChallengeManager.OnPlayChallenge += HandleChallengePlayGame;

            // Must run before the seek loop, since _challengeData stays null until it is built
            // here.
            ReloadScroll();

            //seeking the last opened level
            for (int i = 0; i < _challengeData.Count; i++)
            {
                // Pages without animation to the room whose id matches the remembered one; if none
                // matches, the scroll stays where ResetScroll left it.
                if (lastOpenedLevelID == _challengeData[i].room_id)
                {
                    _roomScroll.ScrollToIndex(i, false);
                }
            }
        }

        public override void Refresh()
        {
        }

        public override void Hide()
        {
            _challengeData = null;

            // Each subscription made in Init is removed here, so reopening the window after Hide
            // does not run any handler twice.
            _roomScroll.OnScrollStart -= HandleScrollStarted;
            _roomScroll.OnScrollStop -= HandleScrollStoped;
            _roomScroll.Clear();

            _particles.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            _subCanvas.enabled = false;

            _btnRewards.OnClick -= HandleRewardClicked;

            ChallengeManager.OnChallengeDataUpdated -= HandleChallengeDataUpdated;
            ChallengeManager.OnPlayChallenge -= HandleChallengePlayGame;
        }

        public override void connectionStateChange()
        {
        }

        private void ReloadScroll()
        {
            // Copies the manager's active challenges into a new list, so the sort below reorders
            // only this window's list.
            _challengeData = new List<mdl_Protocol_Challenge_Data>(ChallengeManager.GetActiveChallenges());

            _challengeData.Sort((c1, c2) =>
            {
                // Orders by start_time ascending and breaks ties by id: two rooms that start
                // together with ids 7 and 3 come out as 3, then 7.
                int result = DateTime.Compare(c1.start_time, c2.start_time);

                if (result == 0)
                {
                    //if dates are the same we sorting by id
                    result = (int)(c1.id - c2.id);
                }

                return result;
            });

            // Rebuilds the cells from the new list; this also runs on every
            // OnChallengeDataUpdated.
            _roomScroll.ResetScroll();
        }

        #endregion

        #region buttons handlers

        /// <summary>
        /// Closes the info panel of the selected room, if there is one; runs on scroll start,
        /// before another room is selected and when a leaderboard closes.
        /// </summary>
        private void OnScrollStartDrag()
        {
            //selected room may be null, setting null is no problem.
            if (_selectedRoom != null)
            {
                _selectedRoom.RunHideInfoAnimation();
                _selectedRoom = null;
            }
        }

        /// <summary>
        /// Plays the particles only when the current page's room has player_in set and tickets_left
        /// at 0, and stops them otherwise; if no cell or data is found for the page, they are left
        /// as they are.
        /// </summary>
        private void UpdateParticles()
        {
            var cell = _roomScroll.GetCellForIndex(_roomScroll.CurrentPageIndex) as ChallengeRoomCell;
            if (cell != null)
            {
                var cellData = _challengeData[cell.Id];
                if (cellData != null)
                {
                    if (cellData.player_in && cellData.tickets_left == 0)
                    {
                        if (_particles.isPlaying == false)
                        {
                            _particles.Play(false);
                        }
                    }
                    else
                    {
                        if (_particles.isPlaying)
                        {
                            _particles.Stop(false);
                        }
                    }
                }
            }
        }

        private void HandleScrollStarted()
        {
            OnScrollStartDrag();

            // Particles stay off while dragging and are checked again by UpdateParticles when the
            // scroll stops.
            _particles.Stop(false);
        }

        private void HandleScrollStoped()
        {
            UpdateParticles();
        }

        private void HandleCellActionClick(ChallengeRoomCell cell)
        {
            OnScrollStartDrag();

            // The previous selection was closed just above, so at most one room shows its info
            // panel at a time.
            _selectedRoom = cell;

            _selectedRoom.RunShowInfoAnimation();
            _selectedRoom.ShowLeaderboard();
        }

        private void HandleEnterRoomClick(ChallengeRoomCell cell)
        {
            var challengeData = _challengeData[cell.Id];

            // Every ball id the room requires must be among the player's ball items; the first
            // missing one opens the no-balls popup and cancels the entry.
            if (challengeData.balls != null && challengeData.balls.Length > 0)
            {
                var playerBalls = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_BALL);

                for (int i = 0, len = challengeData.balls.Length; i < len; i++)
                {
                    if (playerBalls.Exists(x => x.item_id == challengeData.balls[i]) == false)
                    {
                        PopupController.Instance.CreateNoBalls();
                        return;
                    }
                }
            }

            // A player already in the room plays on a ticket while tickets_left is above 0, and
            // otherwise pays extra_game_price in coins; a new player pays buy_in_chips in chips.
            // E.g. with tickets_left 0, extra_game_price 50 and 40 coins, the no-money popup opens
            // and no request is sent.
            if (challengeData.player_in)
            {
                if (challengeData.tickets_left > 0)
                {
                    ChallengeManager.RequestPlayGame(challengeData.id);
                }
                else if (challengeData.extra_game_price > Managers.PlayerManager.getCoins())
                {
                    PopupController.Instance.CreateNoMoney(COST_TYPE.CT_GAME);
                }
                else
                {
                    ChallengeManager.RequestPlayGame(challengeData.id);
                    ClientAnalitics.Instance.ChallengeReentry(challengeData.room_id.ToString());
                }
            }
            else if (challengeData.buy_in_chips > Managers.PlayerManager.getChips())
            {
                PopupController.Instance.CreateNoMoney(COST_TYPE.CT_GAME1);
            }
            else
            {
                ChallengeManager.RequestPlayGame(challengeData.id);
                ClientAnalitics.Instance.ChallengeEnter(challengeData.room_id.ToString());
            }
        }

        /// <summary>
        /// Handles the answer to RequestPlayGame: on RESULT_OK it flags the next bowling game as a
        /// challenge game and remembers the room on the current page as the last opened one, which
        /// Init later scrolls back to.
        /// </summary>
        private void HandleChallengePlayGame(ChallengeCommandResult commandResult)
        {
            if (commandResult == ChallengeCommandResult.RESULT_OK)
            {
                Managers.Bowling.BowlingGameManager.IsChallengeGame = true;

                // take id of the last opened room
                var cell = _roomScroll.GetCellForIndex(_roomScroll.CurrentPageIndex) as ChallengeRoomCell;
                var cellData = _challengeData[cell.Id];
                lastOpenedLevelID = cellData.room_id;

                ClientAnalitics.last_challenge_roomID = lastOpenedLevelID;
            }
        }

        private void HandleChallengeDataUpdated()
        {
            ReloadScroll();
        }

        private void HandleLeaderbordClicked(ChallengeRoomCell cell)
        {
            var challengeData = _challengeData[cell.Id];
            ClientAnalitics.Instance.ChallengeLeaderbord(challengeData.room_id.ToString());
        }

        private void HandleLeaderboardClose(ChallengeRoomCell cell)
        {
            OnScrollStartDrag();
        }

        private void HandleRewardClicked()
        {
            // Toggles the panel and flips the arrow with it; opening fills the panel with the
            // rewards of the room on the current page.
            if (_rewardWindow.gameObject.activeSelf)
            {
                _rewardWindow.gameObject.SetActive(false);
                _rewardArrow.ShowNormalState();
            }
            else
            {
                _rewardWindow.gameObject.SetActive(true);
                _rewardArrow.ShowRewardState();

                var cell = _roomScroll.GetCellForIndex(_roomScroll.CurrentPageIndex) as ChallengeRoomCell;
                var cellData = _challengeData[cell.Id];

                _rewardWindow.SetupRewards(cellData.rewards);
            }
        }

        #endregion

        #region IScrollViewDelegate implementation

        /// <summary>
        /// Handlers are added here and removed in CellWillHide in matching pairs, so a cell that is
        /// drawn again never carries two copies of a handler.
        /// </summary>
        void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
        {
            var roomCell = cell as ChallengeRoomCell;
            roomCell.ResetAnimation();

            //all events for managing cell lifecycle
            roomCell.OnActionClicked += HandleCellActionClick;
            roomCell.OnEnterRoomClicked += HandleEnterRoomClick;
            roomCell.OnLeaderboardClosed += HandleLeaderboardClose;
            roomCell.OnLeaderboardClicked += HandleLeaderbordClicked;
        }

        void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
        {
            var roomCell = cell as ChallengeRoomCell;
            roomCell.OnActionClicked -= HandleCellActionClick;
            roomCell.OnEnterRoomClicked -= HandleEnterRoomClick;
            roomCell.OnLeaderboardClosed -= HandleLeaderboardClose;
            roomCell.OnLeaderboardClicked -= HandleLeaderbordClicked;

            roomCell.ClearLeaderboard();
        }

        /// <summary>
        /// After a reload the current page may show a different room, so the particle state is
        /// checked again.
        /// </summary>
        void IScrollViewDelegate.TableReloaded()
        {
            UpdateParticles();
        }

        #endregion

        #region IScrollViewDataSource implementation

        int IScrollViewDataSource.GetCellsCount()
        {
            return _challengeData != null ? _challengeData.Count : 0;
        }

        void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
        {
            var roomCell = cell as ChallengeRoomCell;
            var cellData = _challengeData[index];

            // The index is handed to the cell along with its data; the handlers later read
            // _challengeData[cell.Id] to find the room.
            roomCell.Setup(index, cellData);
            roomCell.SetupVisual(_visualData.GetRoomDataForKey(cellData.room_id));
            roomCell.SetupLeaderboard(ChallengeManager.GetRatingForChallenge(cellData.id));
        }

        string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
        {
            // No per-index type key or size is supplied; both methods return null for every index.
            return null;
        }

        UnityEngine.Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
        {
            return null;
        }

        #endregion
    }


}
