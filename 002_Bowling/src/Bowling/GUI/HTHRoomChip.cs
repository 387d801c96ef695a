using UnityEngine;

namespace Bowling.GUI
{
    /// <summary>
    /// Currency mark beside a price: the chips icon or the coins icon, or neither after Clear.
    /// </summary>
    public class HTHRoomChip : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objChips;
        [SerializeField]
        private GameObject _objCoins;

        public void SwitchToChips()
        {
            _objChips.SetActive(true);
            _objCoins.SetActive(false);
        }

        public void SwitchToCoins()
        {
            _objChips.SetActive(false);
            _objCoins.SetActive(true);
        }

        public void Clear()
        {
            _objChips.SetActive(false);
            _objCoins.SetActive(false);
        }
    }
}
