/*
 * Saves an online two-player match as a pair of session files and keeps a rolling history of won
 * and lost matches. storeOnlineSession decides the result with isWinSession, then getFreeSaveID
 * shifts the stored pairs up one slot to free slot 0. Both sessions are then saved under names
 * built by generateMSesName. Slots run from 0 to MAX_SAVE_ONLINE - 1, and the pair in the last
 * slot is deleted when the history is full.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class HistoryWndManager {
	
	public enum HistoryWndType
	{
		LOCAL,
		ONLINE
	}
	
	public enum OnlineHistoryType
	{
		WON,
		LOST
	}
	
	public enum LocalHistoryType
	{
		BEST,
		ALLTIME
	}
	
	public static int MAX_SAVE_ONLINE = 5;
	
	public static string bestGame = "best_game.ses";
	public static string best3GameSession = "best_3game.ses";
	public static string best5GameSession = "best_5game.ses";
	public static string perfectGame = "perfect_game.ses";
	
	public static string looseSession = "online_loose";
	public static string winSession = "online_win";
	public static string savePostfix = ".ses";
	
	
	/// <summary>
	/// Builds names such as "online_win_3_2.ses" from sessionID 3, isWin true and player 2, so each
	/// match pair shares one ID and differs only in the player number.
	/// </summary>
	public static string generateMSesName(int sessionID, bool isWin, int player)
	{	
		
		if (isWin)
		{
			return winSession + "_" + sessionID.ToString() + "_" + player.ToString() + savePostfix;
		}
		else
		{
			return looseSession + "_" + sessionID.ToString() + "_" + player.ToString() + savePostfix;
		}
			
	}
	
	
	public static int countWins ( List<Game> games)
	{
		int count = 0;
		
		foreach ( Game game in games )
		{
			if ( game.win == GameResult.WIN )
			{
				count++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Both sessions must hold at least one game, because the first game of each decides which side
	/// is ours.
	/// </summary>
	public static bool isWinSession ( GameSession s1, GameSession s2 )
	{
		List<Game> s1Games = s1.getSessionGames();
		List<Game> s2Games = s2.getSessionGames();
		
		int s1Scr = 0;
		int s2Scr = 0;
		
		foreach ( Game game in s1Games )
		{
			s1Scr += game.getScore();
		}
		
		foreach ( Game game in s2Games )
		{
			s2Scr += game.getScore();
		}
		
		
		int ourWinGamesCount = 0;
		int enemyWinGamesCount = 0;
		
		int ourAvrCount = 0;
		int enemyAvrCount = 0;
		
		
		int ourScr = 0;
		int enemyScr = 0;
		
		// If neither first game has ourPlayer set, every count stays zero and the full tie below
		// reports a win; if both have it set, the second block overrides the first.
		if ( s1Games[0].ourPlayer )
		{
			ourWinGamesCount = countWins( s1Games );
			enemyWinGamesCount = countWins( s2Games );
			
			ourAvrCount = s1.averadge;
			enemyAvrCount = s2.averadge;
			
			ourScr = s1Scr;
			enemyScr = s2Scr;
		}
		
		if ( s2Games[0].ourPlayer )
		{
			ourWinGamesCount = countWins( s2Games );
			enemyWinGamesCount = countWins( s1Games );
			
			ourAvrCount = s2.averadge;
			enemyAvrCount = s1.averadge;
			
			ourScr = s2Scr;
			enemyScr = s1Scr;
		}
		
		bool isWin = false;

        // Games won decide first, then total score, then the averages; a full tie counts as a win.
        if (ourWinGamesCount > enemyWinGamesCount)
        {
            isWin = true;
        }
        else if (ourWinGamesCount < enemyWinGamesCount)
        {
            isWin = false;
        }
        else if (ourScr > enemyScr)
        {
            isWin = true;
        }
        else if (ourScr < enemyScr)
        {
            isWin = false;
        }
        else if (ourAvrCount > enemyAvrCount)
        {
            isWin = false;
        }
        else if (ourAvrCount < enemyAvrCount)
        {
            isWin = true;                      
		}
        else
        {
            isWin = true;
        }
		
		return isWin;
	}
	
	public static void storeOnlineSession ( GameSession s1, GameSession s2)
	{
		bool isWin = isWinSession(s1, s2);
		
		// getFreeSaveID returns 0 after making room, so the newest match always lands in slot 0.
		int freeSaveID = getFreeSaveID(isWin);
		
		s1.saveSessionFull(generateMSesName( freeSaveID, isWin, 1));
		s2.saveSessionFull(generateMSesName( freeSaveID, isWin, 2));
	}
	
	
	
	public static int getFreeSaveID ( bool isWin )
	{
		
		string file1name = generateMSesName(MAX_SAVE_ONLINE -1, isWin, 1);
		string file2name = generateMSesName(MAX_SAVE_ONLINE- 1, isWin, 2);
		
		if ( GameSession.exists(file1name) && GameSession.exists(file2name))
		{
			GameSession.deleteSessionAndAllDerivedData( generateMSesName( MAX_SAVE_ONLINE - 1, isWin, 1) );
			GameSession.deleteSessionAndAllDerivedData( generateMSesName( MAX_SAVE_ONLINE- 1, isWin, 2) );
		}
		
		// Runs downward so each pair moves into a slot already emptied. With MAX_SAVE_ONLINE 5, it
		// moves 3 to 4, then 2 to 3, 1 to 2 and 0 to 1. A slot is moved only when both of its
		// player files exist.
		for ( int i = MAX_SAVE_ONLINE - 2 ; i>=0 ; i--)
		{
			string file1CurrentID = generateMSesName(i, isWin, 1);
			string file2CurrentID = generateMSesName(i, isWin, 2);
			
			if ( GameSession.exists(file1CurrentID) && GameSession.exists(file2CurrentID))
			{
				GameSession.renameFile( generateMSesName( i, isWin, 1), generateMSesName( i + 1, isWin, 1));
				GameSession.renameFile( generateMSesName( i, isWin, 2), generateMSesName( i + 1, isWin, 2));
			}
		}
		return 0;
	}
}
