/*
 * Lobby button for challenges. Click subscriptions are forwarded to the inner UI button, and
 * DisableInteractable greys the button out. Init lights it up when any challenge is active and
 * shows the notification badge only when the player has joined a challenge that still has tickets
 * left.
 */
namespace Bowling.GUI
{
    using System;
    using System.Collections.Generic;
    using Managers;
    using Models;
    using UISystem;
    using UnityEngine;
    using UnityEngine.UI;

    public class MainLobbyChallengeButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objNotification;
        [SerializeField]
        private UIButton _btnAction;

        [SerializeField]
        private GameObject _objPodiumShining;
        [SerializeField]
        private Image _imgPodium;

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

        public void DisableInteractable()
        {
            _objNotification.SetActive(false);
            _btnAction.Interactable = false;
            _objPodiumShining.SetActive(false);
            // A half-grey, half-alpha tint marks the podium as unavailable; Init restores white.
            _imgPodium.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }

        public void Init() // notification, interactable
        {
            // With no active challenge, Init changes nothing, so whatever state was set before
            // remains.
            if (ChallengeManager.IsAnyActiveChallenge())
            {
                _objPodiumShining.SetActive(true);
                _imgPodium.color = Color.white;
                _btnAction.Interactable = true;

                // The badge is cleared first and turned on by the first qualifying challenge, and
                // the loop stops there.
                _objNotification.SetActive(false);
                List<mdl_Protocol_Challenge_Data> challengeDatas = ChallengeManager.ChallengeDatas;
                for (int i = 0, count = challengeDatas.Count; i < count; ++i)
                {
                    if (challengeDatas[i].player_in && challengeDatas[i].tickets_left > 0)
                    {
                        _objNotification.SetActive(true);
                        break;
                    }
                }
            }
        }
    }
}
