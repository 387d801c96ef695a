/*
 * Fills and shows a challenge leaderboard from a rating table, and lets callers attach handlers to
 * the close button.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;


using System;
using Models;

public class PopupChallengePostGame : IPopup
{
    [SerializeField]
    private Bowling.GUI.ChallengeRoomLeaderboard _challengeLeaderboard;
    [SerializeField]
    private UIButton _btnClose;

    public void SetLeaderboard(mdl_Protocol_Rating_Table rankTable)
    {
        _challengeLeaderboard.SetupRanks(rankTable);
        _challengeLeaderboard.ShowLeaderboard();
    }

    public void SetCloseCallback(Action callback)
    {
        // The += operator chains handlers, so each call adds one more.
        _btnClose.OnClick += callback;
    }
}
