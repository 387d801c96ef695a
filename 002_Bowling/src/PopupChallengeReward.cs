/*
 * Fills a challenge popup from protocol data: title and status texts, a ranked list of top
 * players, and reward slots for coins, chips or a ball. Both list setters map data onto fixed
 * arrays of slot objects, showing as many as the data and slots allow and hiding the rest.
 * SetCallback adds handlers to the accept button.
 */
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Bowling.GUI;


using System;
using System.Collections.Generic;

public class PopupChallengeReward : IPopup
{
    [SerializeField]
    private Text _lblTitle;

    [SerializeField]
    private ChallengeRoomTopPlayer[] _topPlayers;

    [SerializeField]
    private UIButton _btnAccept;

    [SerializeField]
    private Text _lblStatus;

    [SerializeField]
    private PackPrefabManager[] _rewards;

    [SerializeField]
    private GameObject _objRewardHolder;

    /// <summary>
    /// Sets the message.
    /// </summary>
    /// <param name="message">Message.</param>
    public void SetMessage(string message)
    {
        _lblTitle.text = message;
    }

    /// <summary>
    /// Sets the top players.
    /// </summary>
    /// <param name="ranks">Ranks.</param>
    public void SetTopPlayers(List<mdl_Protocol_Rating_Rank> ranks)
    {
        // Sorts a copy so the caller's list keeps its order, and ascending rank puts rank 1 first.
        var sortedRanks = new List<mdl_Protocol_Rating_Rank>(ranks);
        sortedRanks.Sort((r1, r2) => {
            return (int) (r1.rank - r2.rank);
        });

        // Example: 3 slots and 5 ranks shows the three best; 2 ranks shows slots 0 and 1 and hides
        // slot 2.
        var rankCount = Math.Min(_topPlayers.Length, sortedRanks.Count);
        for (int i = 0; i < rankCount; i++)
        {
            _topPlayers[i].gameObject.SetActive(true);
            _topPlayers[i].SetPlayerName(sortedRanks[i].name);
            _topPlayers[i].SetPlayerScore(sortedRanks[i].score);
        }

        for (int i = rankCount; i < _topPlayers.Length; i++)
        {
            _topPlayers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the status.
    /// </summary>
    /// <param name="status">Status.</param>
    public void SetStatus(string status)
    {
        _lblStatus.text = status;
    }

    /// <summary>
    /// Sets the accept callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCallback(Action callback)
    {
        _btnAccept.OnClick += callback;
    }

    /// <summary>
    /// Sets the reward visibility.
    /// </summary>
    /// <param name="isVibible">If set to <c>true</c> is vibible.</param>
    public void SwitchRewards(bool isVibible)
    {
        // SetActive is called only when the state actually changes.
        if (_objRewardHolder.activeSelf != isVibible)
        {
            _objRewardHolder.SetActive(isVibible);
        }
    }

    /// <summary>
    /// Setups the challenge reward list.
    /// </summary>
    /// <param name="rewards">Rewards.</param>
    public void SetupChallengeRewards(List<mdl_Procotol_Challenge_Reward> rewards)
    {
        int rewardsCount = 0;
        int activeCount = 0;
        
        // Null rewards skip straight to hiding every slot.
        if (rewards != null)
        {
            // Only as many rewards as there are slots are examined, even if some are skipped; with
            // 3 slots, an unknown type followed by coins, chips and ball leaves the ball out.
            rewardsCount = Mathf.Min(rewards.Count, _rewards.Length);
            for (int i = 0; i < rewardsCount; i++)
            {
                mdl_Procotol_Challenge_Reward reward = rewards[i];
                // activeCount, not i, picks the slot, so unhandled types leave no gap; for
                // example, coins, then an unknown type, then a ball fills slots 0 and 1.
                switch (reward.reward_type)
                {
                    case ChallengeRewardType.RewardTypeCoins:
                        _rewards[activeCount].gameObject.SetActive(true);
                        _rewards[activeCount].SetCoins(reward.reward_value);
                        activeCount++;
                        break;
                    case ChallengeRewardType.RewardTypeChips:
                        _rewards[activeCount].gameObject.SetActive(true);
                        _rewards[activeCount].SetChips(reward.reward_value);
                        activeCount++;
                        break;
                    case ChallengeRewardType.RewardTypeBall:
                        _rewards[activeCount].gameObject.SetActive(true);
                        // A ball reward's value is used as an item id.
                        _rewards[activeCount].SetItemById((int) reward.reward_value);
                        activeCount++;
                        break;
                }
            }
        }

        // Hides every slot not filled above.
        for (int i = activeCount; i < _rewards.Length; i++)
        {
            _rewards[i].gameObject.SetActive(false);
        }
    }
}
