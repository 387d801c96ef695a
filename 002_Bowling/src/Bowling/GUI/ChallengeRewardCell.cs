/*
 * Renders one row of the challenge rewards list, showing a title, frame colors and either filled
 * reward slots or a text message. SetupRewards stores and sorts the data, and Show calls
 * LoadRewards, which fills the slots from that data. Hide drops the data, so it must be set again
 * before the cell is shown again.
 */
using System;
using System.Collections.Generic;
using Managers;
using Models;
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace Bowling.GUI
{
    public class ChallengeRewardCell : UIScrollViewCell
    {
        #region Properties

        [SerializeField] private Text _lblTitle;
        [SerializeField] private Image[] _frames;
        /// <summary>
        /// Reward slots, filled from the front; their count caps how many rewards a row can show.
        /// </summary>
        [SerializeField] private PackPrefabManager[] _rewards;

        /// <summary>
        /// Text shown in place of rewards; LoadRewards clears it whenever there are rewards to
        /// show.
        /// </summary>
        [SerializeField] private Text _lblRewardMessage;       

        #endregion

        #region Privates

        private List<mdl_Procotol_Challenge_Reward> _rewardsData;

        #endregion

        #region UIScrollViewCell implementation

        protected override void Show()
        {
            base.Show();

            LoadRewards();
        }

        protected override void Hide()
        {
            base.Hide();

            _rewardsData = null;
        }

        #endregion

        #region Public functions

        public void SetTitle(string title)
        {
            _lblTitle.text = title;
        }

        public void SetTitleColor(Color c)
        {
            _lblTitle.color = c;
        }

        public void SetFrameColor(Color color)
        {
            for (int i = 0, len = _frames.Length; i < len; i++)
            {
                _frames[i].color = color;
            }
        }

        public void SetupSize(Vector2 size)
        {
            (transform as RectTransform).sizeDelta = size;
        }

        public void SetRewardMessage(string rewardMessage)
        {
            _lblRewardMessage.text = rewardMessage;
        }

        public void SetupRewards(List<mdl_Procotol_Challenge_Reward> rewards)
        {
            // The list is kept by reference and sorted in place with
            // ChallengeManager.RewardComparer, so the caller's list is reordered too; null means
            // the row has no rewards.
            _rewardsData = rewards;

            if (_rewardsData != null)
            {
                _rewardsData.Sort(ChallengeManager.RewardComparer);
            }
        }

        #endregion

        #region Privates

        private void LoadRewards()
        {
            int visibleCount = 0;
            // Next free slot. It advances only for coin, chip and ball rewards, so rewards of any
            // other type leave no empty gap between slots.
            int fadeIndex = 0;

            if (_rewardsData != null && _rewardsData.Count > 0)
            {
                _lblRewardMessage.text = string.Empty;

                // E.g. 3 rewards and 4 slots give visibleCount 3; if one of the 3 has another
                // type, slots 0 and 1 are filled and slots 2 and 3 are hidden below.
                visibleCount = Mathf.Min(_rewardsData.Count, _rewards.Length);

                for (int i = 0; i < visibleCount; i++)
                {
                    var reward = _rewardsData[i];

                    switch (reward.reward_type)
                    {
                        case ChallengeRewardType.RewardTypeCoins:
                            _rewards[fadeIndex].gameObject.SetActive(true);
                            _rewards[fadeIndex].SetCoins(reward.reward_value);
                            fadeIndex++;
                            break;
                        case ChallengeRewardType.RewardTypeChips:
                            _rewards[fadeIndex].gameObject.SetActive(true);
                            _rewards[fadeIndex].SetChips(reward.reward_value);
                            fadeIndex++;
                            break;
                        case ChallengeRewardType.RewardTypeBall:
                            _rewards[fadeIndex].gameObject.SetActive(true);
                            _rewards[fadeIndex].SetItemById((int)reward.reward_value);
                            fadeIndex++;
                            break;
                    }
                }
            }

            // Hides every slot not filled above, which is all of them when there is no data.
            for (int i = fadeIndex, len = _rewards.Length; i < len; i++)
            {
                _rewards[i].gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
