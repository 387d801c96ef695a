/*
 * Final bottom screen for a single-player play-now session, showing the last game's score and the
 * player's avatar and name when opened. It builds statistics for every game of
 * infoManager.session_pl1 through ReplayerStatisticManager.addGameStats and reads the score from
 * the last entry. The avatar comes from two integers packed into the last game's avatarPNGBytes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BS_PlayNow1Final : MonoBehaviour, IBottomScreen
{
    public InfoScreenManager infoManager;
    public static bool NeedToShowPopup = false;

    public static bool EndOfGame = false;
    public Text Result;
    public uGUIAvatarBlock Player;

    public void OnOpen()
    {
        this.gameObject.SetActive(true);
        UpdatePlayNowResult();
    }
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }

    public void UpdatePlayNowResult()
    {
        List<GameStatistics> allGamesStatisticsList_pl1 = new List<GameStatistics>();
        List<Game> session_pl1_games = infoManager.session_pl1.getSessionGames();
        List<GameStatistics> allGamesStatisticsList = new List<GameStatistics>();
        foreach (Game g in session_pl1_games)
        {
            ReplayerStatisticManager.addGameStats(g, allGamesStatisticsList);
        }
        // Uses the last statistics entry; if the session yields no entries, index -1 throws
        // ArgumentOutOfRangeException.
        Result.text = allGamesStatisticsList[allGamesStatisticsList.Count - 1].gameScore.ToString();
        // Bytes 0 to 3 and 4 to 7 of avatarPNGBytes are read as Int32 values in the machine's byte
        // order, giving the uid and the name index for Player.Load.
        int player_uid1 = System.BitConverter.ToInt32(infoManager.session_pl1.getLastGame().avatarPNGBytes, 0);
        int player_name1_index = System.BitConverter.ToInt32(infoManager.session_pl1.getLastGame().avatarPNGBytes, 4);
        Player.Load(player_uid1, player_name1_index,                             infoManager.session_pl1.getLastGame().playerName);
    }

    public void Restart()
    {
    }
    public void ShowStatistics()
    {
    }
}
