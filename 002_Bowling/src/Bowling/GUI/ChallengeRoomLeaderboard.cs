/*
 * Shows the full ranking of one challenge room in a dynamic scroll view, plus a fixed slot that
 * describes the local player's own result. It acts as both delegate and data source for that
 * scroll view. SetupRanks stores a sorted copy of the rating table, the scroll view draws rows
 * from it through GetCellsCount and UpdateCellAtIndex, and ClearLeaderboard drops it so the count
 * falls to zero. OnEnable wires the close controls and gives the scroll view this scene's shared
 * cell pool, and OnDisable clears the scroll view and unhooks the controls. Closing by the button
 * or by a quick tap on the drag area only raises OnLeaderboardClose, and the listener decides what
 * to hide.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Client.Core;
using Managers;
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class ChallengeRoomLeaderboard : MonoBehaviour, IScrollViewDelegate, IScrollViewDataSource
    {
        #region Inspector properties

        [SerializeField] private UIDynamicScrollView _leaderboardScroll;
        [SerializeField] private Image               _imgBack;
        [SerializeField] private Image               _imgFrame;
        [SerializeField] private Image               _imgTopBack;
        [SerializeField] private UIButton            _btnClose;
        /// <summary>
        /// Taps on this area are filtered in HandleDragAreaClick and treated as a request to close.
        /// </summary>
        [SerializeField] private UIDragAreaView      _scrollDragArea;
        
        [Header("Player slot")]
        [SerializeField] private HTHPlayerPrefab    _player;
        [SerializeField] private Text               _lblPlayerScore;
        /// <summary>
        /// Holds the "#rank" label and is shown only when ChallengeManager reports that the player
        /// has a place.
        /// </summary>
        [SerializeField] private GameObject         _objGameHolder;
        [SerializeField] private Text               _lblPlayerPlace;
        /// <summary>
        /// Shown instead of the rank when the player has no place, with the player's percentile
        /// from best_of_players.
        /// </summary>
        [SerializeField] private Text               _lblPlayerFarPlace;
        [SerializeField] private Text               _lblPlayerNoGame;
        
        
        #endregion

        #region Properties

        /// <summary>
        /// The {0} placeholder takes the player's best_of_players value as a percentage inside a
        /// colored rich-text span.
        /// </summary>
        private const string FAR_PLACE_FORMAT = "You’re ahead of <color=#ffd04f>{0}%</color> of players";
        private const string SCORE_FORMAT     = "Score <b>{0}</b>";
        private const string PLACE_FORMAT     = "#{0}";
        
        public Action OnLeaderboardClose;

        /// <summary>
        /// A copy of the table's ranks, sorted ascending by rank. It is null before SetupRanks and
        /// after ClearLeaderboard, and the scroll view then reports zero rows.
        /// </summary>
        private List<mdl_Protocol_Rating_Rank> _ranks;
        
        #endregion

        #region MonoBehaviour

        private void OnEnable()
        {
            _btnClose.OnClick += HandleCloseClick;
            _scrollDragArea.ClickEvent += HandleDragAreaClick;
            
            // Registers this object as delegate and data source before the pool is set, so the
            // scroll view knows where to get row counts and contents.
            _leaderboardScroll.Setup(this, this);
            _leaderboardScroll.SetPool(MultiSceneObjectHolder<ResourceSystemScrollPool>.InstanceForCurrentScene());
        }

        private void OnDisable()
        {
            // Clears the scroll view before the handlers are removed.
            _leaderboardScroll.Clear();

            _btnClose.OnClick -= HandleCloseClick;
            _scrollDragArea.ClickEvent -= HandleDragAreaClick;
        }
        
        #endregion

        #region Public

        public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
        {
            _imgBack.color     = visualData.BackColor;
            _imgFrame.color    = visualData.BorderColor;
            _imgTopBack.color  = visualData.BackColor;
        }

        /// <summary>
        /// Rebuilds the sorted rank list and then fills the player slot. The avatar shows the
        /// default texture before LoadAvatar is asked for the player's own picture.
        /// </summary>
        public void SetupRanks(mdl_Protocol_Rating_Table ratingTable)
        {
            _ranks = new List<mdl_Protocol_Rating_Rank>(ratingTable.ranks);
            
            _ranks.Sort((r1, r2) => (int)(r1.rank - r2.rank));
            
            _player.avatar.texture = _player.defaultAvatar;
            _player.LoadAvatar(PlayerManager.PlayerIdentifier());

            _player.lvl.text = PlayerManager.GetPlayerLevel().ToString();
            
            // The player's row is matched by id. If there is no match, only the "no game" label is
            // shown.
            var currentRank = _ranks.Find(x => x.player_id == PlayerManager.PlayerIdentifier());
            if (currentRank != null)
            {
                _lblPlayerScore.gameObject.SetActive(true);
                _lblPlayerNoGame.gameObject.SetActive(false);
                
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(SCORE_FORMAT, currentRank.score);

                // Best scores below zero are skipped as empty entries. Only when two or more
                // remain are they listed after the total. For example, a total of 450 with best
                // scores [200, -1, 250] gives "Score <b>450</b> <b>(200 + 250)</b>". With a single
                // valid score only the total is shown.
                var playerScores = new List<int>();
                if (ratingTable.currentPlayerBestScores != null)
                {
                    for (int i = 0, c = ratingTable.currentPlayerBestScores.Length; i < c; i++)
                    {
                        if (ratingTable.currentPlayerBestScores[i] >= 0)
                        {
                            playerScores.Add(ratingTable.currentPlayerBestScores[i]);
                        }
                    }
                }

                if (playerScores.Count > 1)
                {
                    var firstScoreAdded = false;
                    for (int i = 0, c = playerScores.Count; i < c; i++)
                    {
                        if (firstScoreAdded)
                        {
                            builder.Append(" + ");
                        }

                        if (!firstScoreAdded)
                        {
                            builder.Append(" <b>(");
                            firstScoreAdded = true;
                        }
                        
                        builder.Append(playerScores[i]);
                    }

                    if (firstScoreAdded)
                    {
                        builder.Append(")</b>");
                    }
                }
                
                _lblPlayerScore.text = builder.ToString();

                // Chooses between the numbered place and the percentile line, and the two are
                // never shown together.
                if (ChallengeManager.IsPlayerHasPlace(currentRank))
                {
                    _objGameHolder.SetActive(true);
                    _lblPlayerPlace.text = string.Format(PLACE_FORMAT, currentRank.rank);
                    _lblPlayerFarPlace.gameObject.SetActive(false);
                }
                else
                {
                    _objGameHolder.SetActive(false);
                    _lblPlayerFarPlace.gameObject.SetActive(true);
                    _lblPlayerFarPlace.text = string.Format(FAR_PLACE_FORMAT, currentRank.best_of_players);
                }
            }
            else
            {
                _lblPlayerScore.gameObject.SetActive(false);
                _objGameHolder.SetActive(false);
                _lblPlayerFarPlace.gameObject.SetActive(false);
                _lblPlayerNoGame.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only resets the scroll position. Row data comes from the last SetupRanks.
        /// </summary>
        public void ShowLeaderboard()
        {
            _leaderboardScroll.ResetScroll();
        }

        public void ScrollToIndex(int index, bool animated = false)
        {
            _leaderboardScroll.ScrollToIndex(index, animated);
        }

        public void ClearLeaderboard()
        {
            _ranks = null;
        }
        
        #endregion

        #region Private

        private void HandleCloseClick()
        {
            OnLeaderboardClose?.Invoke();
        }
        
        /// <summary>
        /// A release counts as a tap only if it comes within 0.2 s of the click time and the
        /// pointer moved less than 0.4 units from where it was pressed, since a squared distance of
        /// 0.16 equals 0.4 squared. Real drags therefore do not close the panel.
        /// </summary>
        private void HandleDragAreaClick(PointerEventData data)
        {
            if (Time.realtimeSinceStartup - data.clickTime < 0.2f) // 200 milliseconds
            {
                if ((data.position - data.pressPosition).sqrMagnitude < 0.16f)
                {
                    HandleCloseClick();
                }
            }
        }
        #endregion
        
        #region IScrollViewDelegate
        
        /// <summary>
        /// No action is needed for these scroll view events.
        /// </summary>
        void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
        {
        }

        void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
        {
        }

        void IScrollViewDelegate.TableReloaded()
        {
        }
        
        #endregion

        #region IScrollViewDataSource
        
        int IScrollViewDataSource.GetCellsCount()
        {
            // Zero rows while no ranks are loaded.
            return _ranks != null ? _ranks.Count : 0;
        }

        /// <summary>
        /// The number shown is the row's position in the sorted list plus one, not the rank field
        /// itself.
        /// </summary>
        void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
        {
            var rankCell = cell as ChallengeLeaderboardCell;
            var playerData = _ranks[index];
            rankCell.SetIndex(index + 1);
            rankCell.SetPlayerName(playerData.name);
            rankCell.SetScore(playerData.score);
            rankCell.SetupPlayer(playerData.player_id, playerData.level);
        }

        /// <summary>
        /// No per-row type key or size is supplied. Both of these return null for every index.
        /// </summary>
        string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
        {
            return null;
        }

        Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
        {
            return null;
        }
        
        #endregion
    }
}
