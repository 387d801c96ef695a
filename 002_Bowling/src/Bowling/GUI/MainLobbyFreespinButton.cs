/*
 * Lobby button for free spins that forwards click subscriptions to the inner UI button and shows a
 * ticket count with a notification badge.
 */
namespace Bowling.GUI
{
    using System;
    using Managers;
    using UISystem;
    using UnityEngine;
    using UnityEngine.UI;

    public class MainLobbyFreespinButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objNotification;
        [SerializeField]
        private Text _lblRollCount;
        [SerializeField]
        private UIButton _btnAction;

        public event Action OnClick
        {
            add
            {
                _btnAction.OnClick += value;
            }
            remove
            {
                _btnAction.OnClick -= value;
            }
        }

        public bool Interactable
        {
            get
            {
                return _btnAction.Interactable;
            }
            set
            {
                _btnAction.Interactable = value;
                // Setting the interactable state also shows or hides the badge to match.
                _objNotification.SetActive(_btnAction.Interactable);
            }
        }

        public void Init()
        {
            int tickets = FreespinManager.SpinnerData != null ? FreespinManager.SpinnerData.free_tickets : 0;
            _objNotification.SetActive(_btnAction.Interactable && tickets > 0);
            // Missing spinner data counts as zero tickets; counts above 9 show "!" instead of a
            // number, so 12 reads ! and 3 reads 3.
            _lblRollCount.text = tickets > 9 ? "!" : tickets.ToString();
        }
    }
}
