/*
 * Shows one challenge room as a pageable scroll-view card: participant count, entry price or games
 * left, a progress bar, the best-place rewards, the leading players and a countdown to the room's
 * end. Setup fills the data-driven parts and caches the rewards, but the reward slots are only
 * filled when the cell is shown, so Setup must come before Show or every reward slot ends up
 * hidden. Show and Hide attach and detach the button and leaderboard handlers, and Hide also
 * cancels every scheduler entry owned by this cell, which stops the countdown. Clicks reach the
 * owner through the public Action fields, with the cell itself as the argument.
 */
using System;
using System.Collections.Generic;
using Client.Core;
using Managers;
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    /// <summary>
    /// A cell is reused by its scroll view, so every visible element is set or reset on each Setup
    /// instead of being assumed fresh.
    /// </summary>
    public class ChallengeRoomCell : UIScrollViewCell
    {
        #region Inspector properties

        [Header("Base Logic")]
        [SerializeField] private Text                   _lblParticipants;
        [SerializeField] private Text                   _lblRoomCondition;
        [SerializeField] private Animator               _animator;
        [SerializeField] private ChallengeRoomLeaderboard    _leaderboard;
        [SerializeField] private UIButton               _btnAction;
        [SerializeField] private UIButton               _btnEnterRoom;

        /// <summary>
        /// The entry block is shown when the player has to pay (not yet in the room, or no games
        /// left). It is hidden while the progress bar carries the room state.
        /// </summary>
        [Header("Entry")] [SerializeField] private GameObject     _objEntryRoot;
        [SerializeField] private Text           _lblEntryChip;
        [SerializeField] private HTHRoomChip    _entryChip;
        [SerializeField] private RectTransform  _progressBarRT;

        /// <summary>
        /// Slots are filled in order from the cached rewards, and any slots left over are
        /// deactivated.
        /// </summary>
        [Header("Rewards")] [SerializeField] private PackPrefabManager[] _rewards;

        /// <summary>
        /// Slots are filled from the ranks in ascending rank order, and any slots left over are
        /// deactivated.
        /// </summary>
        [Header("Top players")] [SerializeField] private ChallengeRoomTopPlayer[] _topPlayers;

        [Header("Counters")] [SerializeField] private UICounter _hoursCounter;
        [SerializeField] private UICounter _minutesCounter;

        [Header("Visual")] [SerializeField] private RectTransform _scaledRoot;
        [SerializeField] private Image    _imgBack;
        [SerializeField] private Image    _imgFrame;
        [SerializeField] private Image    _imgParticipantsBack;
        [SerializeField] private Image    _imgRoomTitle;
        [SerializeField] private Image    _imgEntryBack;
        [SerializeField] private Image    _imgPrizeBack;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the rewards of the lowest place number in the room's reward table, sorted with
        /// ChallengeManager.RewardComparer. Setup sets it, Show reads it and Hide clears it.
        /// </summary>
        private List<mdl_Procotol_Challenge_Reward> _rewardsData;

        /// <summary>
        /// The index given to Setup, so a handler receiving the cell can tell which room it came
        /// from.
        /// </summary>
        public int                               Id              { get; private set; }
        public Action<ChallengeRoomCell>         OnActionClicked;
        public Action<ChallengeRoomCell>         OnEnterRoomClicked;
        public Action<ChallengeRoomCell>         OnLeaderboardClosed;
        public Action<ChallengeRoomCell>         OnLeaderboardClicked;

        /// <summary>
        /// The room end time used by the countdown. It stays MinValue until Setup runs.
        /// </summary>
        private DateTime _endTime   = DateTime.MinValue;

        #endregion

        #region UIScrollViewCell

        protected override void Show()
        {
            base.Show();

            _btnAction.OnClick            += HandleActionClick;
            _btnEnterRoom.OnClick         += HandleEnterRoomClick;
            _leaderboard.OnLeaderboardClose += HandleLeaderboardClose;

            // Needs _rewardsData from an earlier Setup; if none is cached, all reward slots are
            // hidden.
            SetupRewards();
        }

        protected override void Hide()
        {
            base.Hide();

            _btnAction.OnClick            -= HandleActionClick;
            _btnEnterRoom.OnClick         -= HandleEnterRoomClick;
            _leaderboard.OnLeaderboardClose -= HandleLeaderboardClose;
            // Dropping the cache means a reused cell shows no stale rewards unless Setup runs
            // again before the next Show.
            _rewardsData                    =  null;

            // Without this the countdown keeps rescheduling itself for a hidden cell.
            Director.Instance.StateScheduler.UnscheduleAllByTarget(this);
        }

        /// <summary>
        /// The progress value is the signed distance of this page from the centered one. Its
        /// magnitude is clamped to 0..1 and mapped to a scale between 1 and 0.8. For example -0.5
        /// gives 0.5 and a scale of 0.9, and 2 clamps to 1 and gives 0.8.
        /// </summary>
        public override void UpdatePageProgress(float progress)
        {
            progress = Mathf.Clamp(Math.Abs(progress), 0.0f, 1.0f);
            float scale = Mathf.Lerp(1.0f, 0.8f, progress);
            _scaledRoot.localScale = new Vector3(scale, scale, scale);
        }

        #endregion

        #region Public

        /// <summary>
        /// Picks one of three states. If the player is in the room with games left, it shows
        /// progress and the count of games left. If the player is in with none left, it shows the
        /// replay price in coins. If the player is not in, it shows the buy-in in chips and the
        /// number of included free games.
        /// </summary>
        public void Setup(int index, mdl_Protocol_Challenge_Data data)
        {
            Id = index;

            SetParticipantsCount(data.players);
            CacheRewards(data.rewards);
            SetupCounter(data.end_time);

            if (data.player_in)
            {
                if (data.tickets_left > 0)
                {
                    _objEntryRoot.SetActive(false);
                    // (tickets_count - tickets_left) / tickets_count
                    UpdateProgress((float)(data.tickets_count - data.tickets_left) / (float)data.tickets_count);
                    // Only the wording changes: "games" for two or more, "game" for exactly one.
                    if (data.tickets_left > 1)
                    {
                        _lblRoomCondition.text = $"{data.tickets_left} games left";
                    }
                    else
                    {
                        _lblRoomCondition.text = $"{data.tickets_left} game left";
                    }
                }
                else
                {
                    _objEntryRoot.SetActive(true);
                    // The bar is reset to empty so a reused cell never keeps the fill of an
                    // earlier room.
                    UpdateProgress(0);
                    _lblEntryChip.text = data.extra_game_price.ToString();
                    _entryChip.SwitchToCoins();
                    _lblRoomCondition.text = "Replay your lowest game";
                }
            }
            else
            {
                _objEntryRoot.SetActive(true);
                UpdateProgress(0);
                _lblEntryChip.text = data.buy_in_chips.ToString();
                _entryChip.SwitchToChips();
                _lblRoomCondition.text = $"Incl. {data.initial_tickets_count} free games";
            }
        }

        /// <summary>
        /// Applies the room's theme. BackColor is reused for the card and its inner backgrounds,
        /// and the same data is passed on to the leaderboard.
        /// </summary>
        public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
        {
            _imgRoomTitle.sprite        = visualData.Title;
            _imgBack.color              = visualData.BackColor;
            _imgFrame.color             = visualData.BorderColor;
            _imgParticipantsBack.color  = visualData.BackColor;
            _imgEntryBack.color         = visualData.BackColor;
            _imgPrizeBack.color         = visualData.BackColor;

            _leaderboard.SetupVisual(visualData);
        }

        public void SetParticipantsCount(uint count)
        {
            // The prefix is localized through SpriteTextHelper, and the count is wrapped in
            // rich-text bold tags.
            _lblParticipants.text = $"{SpriteTextHelper.GetTextFromXMLByKey("Participants")} <b>{count}</b>";
        }

        /// <summary>
        /// Sorts a copied list, so the order of the table's own ranks collection is left as it is.
        /// The leaderboard receives the original table and sorts its own copy.
        /// </summary>
        public void SetupLeaderboard(mdl_Protocol_Rating_Table ratingTable)
        {
            var ranks = new List<mdl_Protocol_Rating_Rank>(ratingTable.ranks);

            ranks.Sort((r1, r2) => (int)(r1.rank - r2.rank));

            _leaderboard.SetupRanks(ratingTable);

            // Only as many slots as there are ranks are filled. For example, with 3 slots and 2
            // ranks, slots 0 and 1 show players and slot 2 is hidden by the second loop.
            var testCount = Math.Min(_topPlayers.Length, ranks.Count);

            for (var i = 0; i < testCount; i++)
            {
                _topPlayers[i].gameObject.SetActive(true);

                _topPlayers[i].SetPlayerName(ranks[i].name);
                _topPlayers[i].SetPlayerScore(ranks[i].score);
            }

            for (int i = testCount, c = _topPlayers.Length; i < c; i++)
            {
                _topPlayers[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Resets the leaderboard scroll position and then tells the owner through
        /// OnLeaderboardClicked.
        /// </summary>
        public void ShowLeaderboard()
        {
            _leaderboard.ShowLeaderboard();

            HandleLeaderbordOpen();
        }

        public void ClearLeaderboard()
        {
            _leaderboard.ClearLeaderboard();
        }

        /// <summary>
        /// Playing "0back" at normalized time 1 jumps straight to the end pose of the hide
        /// animation without animating it.
        /// </summary>
        public void ResetAnimation()
        {
            _animator.Play("0back", 0, 1f);
        }

        /// <summary>
        /// Both Run methods start their state from normalized time 0, so the full animation plays.
        /// </summary>
        public void RunShowInfoAnimation()
        {
            _animator.Play("0", 0, 0);
        }

        public void RunHideInfoAnimation()
        {
            _animator.Play("0back", 0, 0);
        }

        #endregion

        #region Private

        /// <summary>
        /// Keeps the reward list of the entry with the smallest place number. The search starts
        /// from uint.MaxValue, so for places 3, 1, 2 it keeps the list for place 1. With an empty
        /// list, _rewardsData is left as it was.
        /// </summary>
        private void CacheRewards(List<mdl_Procotol_Challenge_Place_Reward> data)
        {
            uint currentMaxPlace = uint.MaxValue;
            for (int i = 0, c = data.Count; i < c; i++)
            {
                if (data[i].place < currentMaxPlace)
                {
                    currentMaxPlace = data[i].place;
                    _rewardsData    = data[i].rewards;
                }
            }

            // Sorts the chosen list in place, which reorders the list held by the incoming data.
            _rewardsData?.Sort(ChallengeManager.RewardComparer);
        }

        /// <summary>
        /// Only coins, chips and ball rewards take a slot, and other reward types are skipped
        /// without using one. They still count toward testCount, the minimum of reward count and
        /// slot count. For example, with 3 slots and [coins, other, chips, ball], testCount is 3:
        /// coins go to slot 0, the other is skipped, chips go to slot 1, the ball is never reached,
        /// and slot 2 is hidden.
        /// </summary>
        private void SetupRewards()
        {
            var testCount  = 0;
            var rewardIndex = 0;

            if (_rewardsData != null)
            {
                testCount = Mathf.Min(_rewardsData.Count, _rewards.Length);

                for (var i = 0; i < testCount; i++)
                {
                    var reward = _rewardsData[i];

                    switch (reward.reward_type)
                    {
                        case ChallengeRewardType.RewardTypeCoins:
                            _rewards[rewardIndex].gameObject.SetActive(true);
                            _rewards[rewardIndex].SetCoins(reward.reward_value);
                            
                            rewardIndex++;
                            break;

                        case ChallengeRewardType.RewardTypeChips:
                            _rewards[rewardIndex].gameObject.SetActive(true);
                            _rewards[rewardIndex].SetChips(reward.reward_value);
                            
                            rewardIndex++;
                            break;

                        case ChallengeRewardType.RewardTypeBall:
                            _rewards[rewardIndex].gameObject.SetActive(true);
                            // For ball rewards, reward_value is used as the item id.
                            _rewards[rewardIndex].SetItemById((int)reward.reward_value);
                            
                            rewardIndex++;
                            break;
                    }
                }
            }

            // rewardIndex is the number of slots actually filled, so every slot from there on is
            // hidden.
            for (int i = rewardIndex, c = _rewards.Length; i < c; i++)
            {
                _rewards[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stores the end time, refreshes the counters at once so they never show stale digits, and
        /// then hands the next refresh to the scheduler.
        /// </summary>
        private void SetupCounter(DateTime endTime)
        {
            _endTime = endTime;

            // The current server time is estimated as the last synced server time plus the time
            // since that sync. For example, an end at 12:00, a last sync reading of 11:00 and 10
            // minutes since the sync leave 50 minutes.
            var delta = _endTime.ToUniversalTime() - SystemManager.GetServerTime().ToUniversalTime() - SystemManager.GetTimeSinceServerSync();
            
            UpdateTimer();
            
            Director.Instance.StateScheduler.Schedule(UpdateTimer, delta.Seconds);
        }

        private void UpdateTimer()
        {
            // Drops any pending UpdateTimer entry before a new one may be added, so the calls from
            // SetupCounter and from this loop do not pile up.
            Director.Instance.StateScheduler.Unschedule(UpdateTimer, false);
            
            var delta = _endTime.ToUniversalTime() - SystemManager.GetServerTime().ToUniversalTime() - SystemManager.GetTimeSinceServerSync();

            // The added minute makes the display round up. With 59:30 remaining, delta becomes
            // 1:00:30, so the counters read 01 hours and 00 minutes instead of 00 and 59. Days are
            // not shown, because Hours is only the hour part of the span.
            delta = delta.Add(new TimeSpan(0, 1, 0));
            
            _hoursCounter.SetTitle("hours");
            _hoursCounter.SetDigitCount(2);
            _hoursCounter.SetCounter(delta.Hours);
            
            _minutesCounter.SetTitle("minutes");
            _minutesCounter.SetDigitCount(2);
            _minutesCounter.SetCounter(delta.Minutes);

            // The loop continues once a minute while any whole day, hour or minute remains after
            // the added minute, and stops once the room has run out.
            if (delta.Days > 0 || delta.Hours > 0 || delta.Minutes > 0)
            {
                Director.Instance.StateScheduler.ScheduleUpdate(UpdateTimer, 60);
            }
        }
        
        /// <summary>
        /// The right anchor is set to the fraction and the right offset to zero, so the bar's right
        /// edge sits exactly at that share of the parent's width. For example, 0.6 ends it at 60 %.
        /// </summary>
        private void UpdateProgress(float progress)
        {
            _progressBarRT.anchorMax = new Vector2(progress, _progressBarRT.anchorMax.y);
            _progressBarRT.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// Each click handler passes this cell to the owner's Action, and nothing happens if no
        /// owner is subscribed.
        /// </summary>
        private void HandleActionClick()
        {
            OnActionClicked?.Invoke(this);
        }

        private void HandleEnterRoomClick()
        {
            OnEnterRoomClicked?.Invoke(this);
        }

        private void HandleLeaderboardClose()
        {
            OnLeaderboardClosed?.Invoke(this);
        }
        
        private void HandleLeaderbordOpen()
        {
            OnLeaderboardClicked?.Invoke(this);
        }
        #endregion
    }
}
