/*
 * Flips the reward toggle's background and swaps which of two child holders is visible.
 * ShowNormalState resets the background rotation and shows the normal holder, while
 * ShowRewardState turns it 180 degrees around Y and shows the reward holder.
 */
using UnityEngine;

namespace Bowling.GUI
{
    public class ChallengeRewardArrow : MonoBehaviour
    {
        #region Properties

        [SerializeField] private RectTransform _rtBack;
        [SerializeField] private GameObject _objNormalHolder;
        [SerializeField] private GameObject _objRewardHolder;

        #endregion

        #region Public functions

        public void ShowNormalState()
        {
            _rtBack.localRotation = Quaternion.identity;
            
            _objNormalHolder.SetActive(true);
            _objRewardHolder.SetActive(false);
        }

        public void ShowRewardState()
        {
            _rtBack.localRotation = Quaternion.Euler(0, 180, 0);
            
            _objNormalHolder.SetActive(false);
            _objRewardHolder.SetActive(true);
        }

        #endregion
    }
}
