/*
 * Lists the rewards for up to four places of a challenge in a scroll view. SetupRewards copies the
 * data, sorts it by place and reloads the scroll; OnEnable binds the scroll to this window, and
 * OnDisable clears it and drops the data. Rows 0 to 2 show their own place's rewards at full
 * height, while row 3 shows a shared prize-pool message at a shorter height. Each row's title and
 * colors come from _visualInfo by index.
 */
using UnityEngine;
using System.Collections.Generic;
using UISystem;
using Managers;
using Models;

namespace Bowling.GUI
{
    public class ChallengeRewardsWindow : MonoBehaviour, IScrollViewDelegate, IScrollViewDataSource
    {
        [System.Serializable]
        private struct ChallengeCellVisualInfo
        {
            public string Title;
            public Color TitleColor;
            public Color FrameColor;
        }

        #region UI components

        [Header("ChallengeRewardsWindow")]
        [SerializeField] private UIDynamicScrollView _rewardScroll;
        /// <summary>
        /// Title and colors for each row; rows past the end of the array reuse its last entry.
        /// </summary>
        [SerializeField] private ChallengeCellVisualInfo[] _visualInfo;

        #endregion

        #region Privates

        /// <summary>
        /// The first three rows use the 190-high size and the fourth row uses the 124-high size
        /// below; see GetCellSizeForIndex.
        /// </summary>
        private Vector2 _normalRewardSize = new Vector2(548, 190);
        private Vector2 _clampedRewardSize = new Vector2(548, 124);
        private List<mdl_Procotol_Challenge_Place_Reward> _rewardsData;

        #endregion

        #region MonoBehaviour functions

        private void OnEnable()
        {
            _rewardScroll.Setup(this, this);
            _rewardScroll.SetPool(ResourceSystemScrollPool.InstanceForCurrentScene());
            _rewardScroll.ResetScroll();
        }

        private void OnDisable()
        {
            _rewardsData = null;
            _rewardScroll.Clear();
        }

        #endregion

        #region Public functions

        public void SetupRewards(List<mdl_Procotol_Challenge_Place_Reward> data)
        {
            // Copying leaves the caller's list unsorted and untrimmed.
            _rewardsData = new List<mdl_Procotol_Challenge_Place_Reward>(data);

            // Sorts ascending by place and then keeps the first four, so six entries become the
            // four lowest places in order.
            _rewardsData.Sort((d1, d2) => (int)(d1.place - d2.place));
            if (_rewardsData.Count > 4)
            {
                _rewardsData.RemoveRange(4, _rewardsData.Count - 4);
            }

            _rewardScroll.ResetScroll();
        }

        #endregion

        #region Privates

        private Vector2 GetCellSizeForIndex(int index)
        {
            if (index < 3)
            {
                return _normalRewardSize;
            }

            return _clampedRewardSize;
        }

        #endregion

        #region IScrollViewDelegate implementation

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

        #region IScrollViewDataSource implementation

        int IScrollViewDataSource.GetCellsCount()
        {
            return _rewardsData != null ? _rewardsData.Count : 0;
        }

        void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
        {
            var rewardCell = cell as ChallengeRewardCell;

            //first 3 cells have place visuals. We can have the same visuals for all places below 3.
            //so last visual info will be the same for other places.
            if (index < 3)
            {
                var rewardData = _rewardsData[index];
                rewardCell.SetupRewards(rewardData.rewards);
            }
            else
            {
                // Index 3 is the only index the trim leaves past 2; with no reward list,
                // LoadRewards hides every slot and this message stays visible.
                rewardCell.SetupRewards(null);
                rewardCell.SetRewardMessage("Share of prize pool");
            }

            //visual info
            var visualInfo = _visualInfo.Length > index ? _visualInfo[index] : _visualInfo[_visualInfo.Length - 1];

            // With 3 visual entries, for example, index 3 falls back to entry 2.
            rewardCell.SetTitle(visualInfo.Title);
            rewardCell.SetTitleColor(visualInfo.TitleColor);
            rewardCell.SetFrameColor(visualInfo.FrameColor);

            rewardCell.SetupSize(GetCellSizeForIndex(index));
        }

        System.String IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
        {
            return null;
        }

        /// <summary>
        /// The scroll view's size query uses the same index rule, so it matches the size the cell
        /// sets on itself.
        /// </summary>
        UnityEngine.Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
        {
            return GetCellSizeForIndex(index);
        }

        #endregion
    }
}
