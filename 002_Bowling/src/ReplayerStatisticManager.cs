using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Statistics panel of the replayer: per player the session total and each game's score, with
/// toggles to pick the total or one game. Also counts one game's statistics for the result screens.
/// </summary>
public class ReplayerStatisticManager : MonoBehaviour
{
    [Serializable]
    public class PlayerStatistic
    {
        /// <summary>
        /// Entry 0 is the session total, entry n the score of game n.
        /// </summary>
        public Text[] ScoreForGames;
    }

    public PlayerStatistic[] PlayerInfo;
    public GameObject Total;
    public GameObject[] Games;
    public GameObject secondPlayer;
    /// <summary>
    /// 0 for the total, n for game n.
    /// </summary>
    [HideInInspector]
    public int SelectedGame;

    /// <summary>
    /// Only the frames that score (all but the last two bonus frames) are counted; a frame not yet
    /// thrown counts for nothing.
    /// </summary>
    public static void addGameStats(Game g, List<GameStatistics> list)
    {
        GameStatistics stats = new GameStatistics();
        stats.gameID = list.Count;
        stats.gameScore = g.getScore();
        stats.gameFinished = g.endOfGame;
        stats.wallRisen = g.wallsRisen;
        for (int i = 0; i < g.FRAME_COUNT - 2 && i < g.frames.Length; i++)
        {
            Models.mdl_Frame f = g.frames[i].frameModel;
            if (!f.isThrough[0])
                continue;
            if (f.isStrike)
                stats.strikes++;
            else if (f.isSpare)
                stats.spares++;
            else if (f.isThrough[1])
                stats.openFrames++;
            if (f.isSplit)
            {
                stats.splits++;
                if (f.isSpare)
                    stats.splitConversion++;
            }
            foreach (bool foul in f.isFoul)
            {
                if (foul)
                    stats.fouls++;
            }
        }
        list.Add(stats);
    }

    public void initStatisticsGames(GameSession session1, GameSession session2, int selectedGame)
    {
        SelectedGame = selectedGame;
        fillScores(PlayerInfo[0], session1);
        fillScores(PlayerInfo[1], session2);
    }

    public void ChangeSecondPlayerState(bool isOn)
    {
        secondPlayer.SetActive(isOn);
    }

    private void fillScores(PlayerStatistic info, GameSession session)
    {
        List<Game> games = session.getSessionGames();
        info.ScoreForGames[0].text = session.getSessionScore().ToString();
        for (int i = 0; i < games.Count && i + 1 < info.ScoreForGames.Length; i++)
        {
            info.ScoreForGames[i + 1].text = games[i].getScore().ToString();
        }
    }
}
