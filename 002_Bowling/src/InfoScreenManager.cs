/*
 * Keeps one GameSession per player for a bowling game and decides which player is throwing.
 * Sessions are created, loaded from and saved to fixed file names, or restarted with a new game.
 * Each throw goes to the active player's last game, and the turn switches when a frame closes. It
 * also refreshes the top-screen frame GUI for each game mode, applies frames and replays received
 * in head-to-head play, and flags achievements. Nearly every method calls getLastGame on
 * session_pl1/session_pl2, so one of matchStarted, loadSession, switchTwoPlayers or reStart must
 * run first to create both sessions.
 */
using Bowling.GUI;
using Managers;
using Receiver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InfoScreenManager : MonoBehaviour
{
    /// <summary>
    /// Session file names. saveCurGame writes the local pair in TRAIN mode and the multiplayer pair
    /// in COMPETE mode; loadLocalSession and loadRemoteSession read the matching pair back.
    /// </summary>
    public static string localSessionPl1 = "local_session_pl1.ses";
    public static string localSessionPl2 = "local_session_pl2.ses";
	public static string multiplayerSessionPl1 = "mult_session_pl1.ses";
	public static string multiplayerSessionPl2 = "mult_session_pl2.ses";
    /// <summary>
    /// Session length. reStart compares a session's game count with this value to choose between
    /// restarting the session and appending a game; playerInfoRecived overwrites it with
    /// H2HManager's value.
    /// </summary>
    public static int GAMES_IN_SESSION = 5;
    public static int GAMES_IN_SESSION_GUI = 5;
	public RunPsycsTest test;

    #region gui in game events
    /// <summary>
    /// Raised with a null check at the end of updateTopScreenGUI and in reStart, because it may
    /// have no subscribers.
    /// </summary>
    public static event System.Action inGameGuiUpdate;
    #endregion

    /// <summary>
    /// Both sessions stay null until matchStarted, loadSession, switchTwoPlayers or reStart assigns
    /// them.
    /// </summary>
    [HideInInspector]
    public GameSession session_pl1 = null;
    [HideInInspector]
    public GameSession session_pl2 = null;
    public LeadArchManager leadArchMan;
    /// <summary>
    /// current attempts count
    /// </summary>
    public int curAttemptsCount
    {
        // Throws left in the active player's current frame. It starts from attemptsCount and
        // subtracts 1 once the first throw is done, or 2 once the second is done. A result of zero
        // or less falls back to the full count. Example with attemptsCount 2: only the first throw
        // done gives 1; both done gives 0, so 2 is returned. The null check looks only at
        // session_pl1's last game.
        get 
        { 
            if (session_pl1 != null && session_pl1.getLastGame() != null)
            {
                int res = attemptsCount;
                FrameClass frr;

                if (isFirstPlayer)
                {
                    frr = session_pl1.getLastGame().frames[session_pl1.getLastGame().curFrame];
                }
                else
                {
                    frr = session_pl2.getLastGame().frames[session_pl2.getLastGame().curFrame];
                }
                if (frr.frameModel.isThrough[0] && !frr.frameModel.isThrough[1])
                {
                    res = attemptsCount - 1;
                }
                // When the second throw is marked, this overrides the value set by the first
                // check.
                if (frr.frameModel.isThrough[1])
                {
                    res = attemptsCount - 2;
                }

                if (res > 0)
                {
                    return res;
                }
                else
                {
                    return attemptsCount;
                }
            }
            else
            {
                return attemptsCount;
            }
        }
    }

    /// <summary>
    /// Sets default names on both last games, then, only in COMPETE MODE1, overwrites name, bumper
    /// state, identity bytes and the ourPlayer flag from the match data.
    /// </summary>
    public void managePlayerNames()
    {
        session_pl1.getLastGame().playerName = GameParams.defPlayerNames[0];
        session_pl2.getLastGame().playerName = GameParams.defPlayerNames[1];

        if (GameParams.getGameMode() != GameModes.COMPETE)
        {
            return;
        }
        if (GameParams.getGameMode()==GameModes.COMPETE &&GameParams.getGameSubMode()==GameSubMode.MODE1)
        {
            // The number of match player ids drives the loop; index 0 goes to session_pl1 and
            // every other index to session_pl2.
            for (int p = 0; p < Managers.Bowling.BowlingGameManager.MachDate.ply_id.Count; p++)
			{
                Game g;
                if (p == 0)
                {
                    g = session_pl1.getLastGame();
                }
                else
                {
                    g = session_pl2.getLastGame();
                }
                g.playerName = Managers.Bowling.BowlingGameManager.MachDate.ply_Alias[p];                
                g.wallsRisen = BumperManager.getRisen();
                // Packs the player id into bytes 0 to 3 and the played level into bytes 4 to 7
                // using BitConverter's platform byte order, and stores the 8 bytes in
                // avatarPNGBytes.
                byte[] temp=new byte[8];
                System.Array.Copy(BitConverter.GetBytes(Managers.Bowling.BowlingGameManager.MachDate.ply_id[p]), 0, temp, 0, 4);
                System.Array.Copy(BitConverter.GetBytes(Managers.Bowling.BowlingGameManager.MachDate.played_level[p]), 0, temp, 4, 4);
                g.avatarPNGBytes = temp;
                // Marks as ourPlayer the entry whose id equals the local player's identifier.
                if (Managers.Bowling.BowlingGameManager.MachDate.ply_id[p] == Managers.PlayerManager.PlayerIdentifier())
                    g.ourPlayer = true;
                else
                    g.ourPlayer = false;
            }
        }

        updateButtons();
    }

    public void updateButtons()
    {
        if (GameParams.getGameMode() != GameModes.COMPETE) { return; }
        if (GameParams.getGameMode() == GameModes.COMPETE && GameParams.getGameSubMode() == GameSubMode.MODE1)
        {
        }
    }
    /// <summary>
    /// Flips the active player only when swt is true, for example with the swTurn result of
    /// ProcessThrow.
    /// </summary>
    public void ifSwitchNeeded(bool swt)
    {
        if (swt)
        {
            isFirstPlayer = !isFirstPlayer;
        }
    }

    public void loadFromGameData()
    {
        // Match game data index 0 fills player 1's last game and index 1 fills player 2's, so the
        // list needs at least two entries.
        List<Models.mdl_Game> games = Managers.Bowling.BowlingGameManager.MachDate.game_data;
        populateGame(games[0], session_pl1.getLastGame());
        populateGame(games[1], session_pl2.getLastGame());
    }

    private void populateGame(Models.mdl_Game mdl_g, Game g)
    {
        // Copies the game-level counters, then rebuilds each frame as a new FrameClass. This
        // assumes g.frames has at least as many entries as the model's frames.
        g.curFrame = mdl_g.curFrame;
        g.storedFrame = mdl_g.storedFrame;
        g.endOfGame = mdl_g.endOfGame;
        g.FRAME_COUNT = mdl_g.FRAME_COUNT;
        for (int k = 0; k < mdl_g.frames.Length; k++)
        {
            var f = mdl_g.frames[k];
            var newf = new FrameClass(FrameType.TWO_THROUGHT, 0);
            newf.frameModel.frameNumber = f.frameNumber;
            newf.frameModel.frameType = f.frameType;
            newf.frameModel.isFoul = f.isFoul;
            newf.frameModel.isSpare = f.isSpare;
            newf.frameModel.isSplit = f.isSplit;
            newf.frameModel.isStrike = f.isStrike;
            newf.frameModel.isThrough = f.isThrough;
            newf.frameModel.kegsUpAfterThrough = f.kegsUpAfterThrough;
            newf.frameModel.score = f.score;
            newf.frameModel.throught_num = f.throught_num;
            // Keeps the model's replay ids when there are any; otherwise it allocates a zeroed
            // slot array of reserveForThrought length.
            if (f.replayIDs != null && f.replayIDs.Length > 0)
            {
                newf.frameModel.replayIDs = f.replayIDs;
            }
            else
            {
                newf.frameModel.replayIDs = new uint[Models.mdl_Frame.reserveForThrought];
            }
            // Before the old frame is replaced, each non-zero replay id it held that is absent
            // from the new list is cleared. Example: old {5,0}, new {7,0} gives clearReplay(5);
            // zeros are skipped.
            foreach (uint repid in g.frames[k].frameModel.replayIDs)
            {
                if (repid != 0 && !Contains(newf.frameModel.replayIDs, repid))
                {
                    g.frames[k].clearReplay(repid);
                }
            }
            g.frames[k] = newf;
        }
    }

    /// <summary>
    /// Linear scan of the replay id array for an exact match.
    /// </summary>
    private bool Contains(uint[] replayIDs, uint repid)
    {
        foreach (uint id in replayIDs)
        {
            if (id == repid)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateSelectedLane()
    {
        // Applies only to TRAIN two-player games. It moves the lane to the active player's league
        // lane, asking with league index 1 for player 1 and 2 for player 2.
        if (GameParams.getGameMode() == GameModes.TRAIN && GameParams.gameTypePl == GameType.TWO_PLAYER)
        {
            int laneNumber = 0;
            if (isFirstPlayer)
            {
                laneNumber = session_pl1.getLastGame().getLaneForLeague(1);
            }
            else
            {
                laneNumber = session_pl2.getLastGame().getLaneForLeague(2);
            }
            test.roadChanger.shiftToLaneNumber(laneNumber);
        }
    }

    public void newGameStarted()
    {
        // Reloads both sessions from the multiplayer files before resetting the scene, so the
        // restart works on fresh session objects.
        loadRemoteSession();
        test.restartGame(false);
        test.Reset(false, false, false);
        test.toUpperScreen(true);
    }

    /// <summary>
    /// Saving multiplayer replays received from another player
    /// </summary>
    /// <param name="multiplayerReplay">Replay data how it can be passed to ReplayManager</param>
    /// <param name="replayData">recorded replay bytes</param>
    public void saveMultiplayerReplay(ReplayManager multiplayerReplay,byte[] replayData)
    {
        // The frame and throw numbers come from the replay itself.
        int frameNumber=0;
        int throughtNumber=0;
        multiplayerReplay.getFrameThrought(ref frameNumber,ref throughtNumber);
        //choose which session we will use
        GameSession session_ = session_pl1;
        // The received replay belongs to the opponent: our number 1 selects session_pl2, 2 selects
        // session_pl1, and any other value keeps the session_pl1 default.
        switch (H2HManager.ourPlayerNumber)
        {
            case 1:
                session_ = session_pl2;
                break;
            case 2:
                session_ = session_pl1;
                break;
        }
        Game currentGame = session_.getLastGame();        
        // Out-of-range frame or throw numbers are ignored silently. Otherwise a new replay id is
        // stored in the throw's slot and the bytes are written under the file name derived from
        // that id.
        if(frameNumber<currentGame.frames.Length)
        {
            FrameClass frame = currentGame.frames[frameNumber];
            if (throughtNumber < frame.frameModel.replayIDs.Length)
            {
                frame.frameModel.replayIDs[throughtNumber] = FrameClass.generateReplayID();
                ReplayManager.saveRecordArray(FrameClass.generateFileName(frame.frameModel.replayIDs[throughtNumber]), replayData);
            }
        }
    }

    public void matchStarted(int frameCount)
    {
        // Starts a head-to-head match: bumpers go down, the game is forced to two players, each
        // player gets a fresh session with one game of frameCount frames, player 1 starts and the
        // lane oil is shown.
        InventaryData.downBumpers();
        GameParams.gameTypePl = GameType.TWO_PLAYER;
        session_pl1 = new GameSession();
        session_pl2 = new GameSession();
        session_pl1.addGameToSession(frameCount);
        session_pl2.addGameToSession(frameCount);
        updateButtons();
        isFirstPlayer = true;
        test.oilGenerator.showOilOnLane(true);
    }

    public void playerInfoRecived(int av, int totalMatches, int winCount, int winStreak)
    {
        // The received statistics are not used here; only the session length is copied from
        // H2HManager.
        GAMES_IN_SESSION = H2HManager.GAMES_IN_SESSION;
    }

    /// <summary>
    /// Player login recived delegate
    /// </summary>
    void PlayerReceiver_plyLoginSuccessfully(int p_id, string pass)
    {
    }
    public void OnEnable()
    {
        // The same handler serves both login and registration. OnDisable removes both, so
        // re-enabling the component does not subscribe twice.
        PlayerReceiver.plyLoginSuccessfully += PlayerReceiver_plyLoginSuccessfully;
        PlayerReceiver.plyRegistrSuccessfully += PlayerReceiver_plyLoginSuccessfully;
    }
    public void OnDisable()
    {
        PlayerReceiver.plyLoginSuccessfully -= PlayerReceiver_plyLoginSuccessfully;
        PlayerReceiver.plyRegistrSuccessfully -= PlayerReceiver_plyLoginSuccessfully;
    }


    public void restartGame()
    {
        // Skipped in COMPETE mode and while the player location is the replayer.
        if (GameParams.getGameMode() != GameModes.COMPETE && GameParams.playerLocation!=PLAYER_STATE.REPLAYER)
        {
            test.restartGame(true);
            test.delegateUnhadnled();
        }
    }

    public bool endOfGame()
    {
        // Uses the last game of each session, so both sessions must exist.
        return isEndOfGame(session_pl1.getLastGame(), session_pl2.getLastGame());
    }

    public void loadSession(string pl1,string pl2)
    {
        // Replaces both sessions and loads each from its file. A player whose file produced no
        // games gets one game with the configured frame count, so getLastGame has something to
        // return.
        session_pl1 = new GameSession();
        session_pl2 = new GameSession();
        session_pl1.loadSessionFull(pl1);
        session_pl2.loadSessionFull(pl2);
        if (session_pl1.Count() == 0)
        {
            session_pl1.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
        }
        if (session_pl2.Count() == 0)
        {
            session_pl2.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
        }
    }

    public void saveCurGame()
    {
        // Modes other than TRAIN and COMPETE skip the session-level save but still save each
        // player's last game. processThrow calls this after every throw.
        if (GameParams.getGameMode() == GameModes.TRAIN)
        {
            session_pl1.saveSessionNotGames(localSessionPl1);
            session_pl2.saveSessionNotGames(localSessionPl2);
        }
        if (GameParams.getGameMode() == GameModes.COMPETE)
        {
            session_pl1.saveSessionNotGames(multiplayerSessionPl1);
            session_pl2.saveSessionNotGames(multiplayerSessionPl2);
        }
        session_pl1.saveLastGame();
        session_pl2.saveLastGame();
    }

    public void loadRemoteSession()
    {
        loadSession(multiplayerSessionPl1, multiplayerSessionPl2);
    }

    public void loadLocalSession()
    {
        // The stored player count defaults to 0 when absent and is cast straight to GameType.
        GameParams.gameTypePl = (GameType)PlayerPrefs.GetInt("game_player_count", 0);
        loadSession(localSessionPl1, localSessionPl2);
        // After a local load, player 1 is always the local player.
        session_pl1.getLastGame().ourPlayer = true;
        session_pl2.getLastGame().ourPlayer = false;
        bool repNeeded = false;
        // Picks who resumes. Both finished gives player 1; only player 1 finished gives player 2.
        // While player 1 is before frame FRAME_COUNT-3, a player who is mid-frame continues first.
        if (GameParams.gameTypePl == GameType.TWO_PLAYER)//prepare selecting game player using session
        {
            if (session_pl1.endOfLastGame())//pl1 end of session
            {
                if (session_pl2.endOfLastGame())//pl2 end of session
                {
                    isFirstPlayer = true;
                }
                else//pl2 not end of session
                {
                    isFirstPlayer = false;
                }
            }
            else//pl1 not end of session
            {
                if (session_pl1.getLastGame().curFrame < (session_pl1.getLastGame().FRAME_COUNT - 3))//!last frame
                {
                    FrameClass gg = session_pl1.getLastGame().frames[session_pl1.getLastGame().curFrame];
                    if (gg.frameModel.isThrough[0])
                    {
                        isFirstPlayer = true;
                    }
                    else
                    {
                        var tt = session_pl2.getLastGame().frames[session_pl2.getLastGame().curFrame];
                        if (tt.frameModel.isThrough[0])
                        {
                            isFirstPlayer = false;
                        }
                        else
                        {
                            // With neither player mid-frame, a player 1 who is ahead yields.
                            // Example: player 1 at frame 4 and player 2 at frame 3 gives player 2;
                            // equal frames give player 1. Player 2 at or past the threshold also
                            // gives player 2.
                            if (session_pl2.getLastGame().curFrame < (session_pl2.getLastGame().FRAME_COUNT - 3))
                            {
                                if (session_pl1.getLastGame().curFrame > session_pl2.getLastGame().curFrame)
                                {
                                    isFirstPlayer = false;
                                }
                                else
                                {
                                    isFirstPlayer = true;
                                    repNeeded = true;
                                }
                            }
                            else
                            {
                                isFirstPlayer = false;
                            }
                        }
                    }
                }
                else
                {
                    isFirstPlayer = true;
                }
            }
        }
        else//ONE_PLAYER game
        {
            isFirstPlayer = true;
            FrameClass ff = session_pl1.getLastGame().frames[session_pl1.getLastGame().curFrame];
            if (!ff.frameModel.isThrough[0] && !ff.frameModel.isThrough[1])
            {
                repNeeded = true;
            }
        }
        // Primes the shot data for the resuming player. No throw yet in the frame gives throughid
        // 0. After the first throw, throughid is 1 and the pins left standing after that throw are
        // set. If only the second flag is set, the shot data is left untouched.
        if (isFirstPlayer)
        {
            FrameClass gg = session_pl1.getLastGame().frames[session_pl1.getLastGame().curFrame];
            if (!gg.frameModel.isThrough[0] && !gg.frameModel.isThrough[1])
            {
                mdl_ShootCurrentData.CurrentData.makeTrue();
                mdl_ShootCurrentData.CurrentData.throughid = 0;
            }
            else
            {
                if (gg.frameModel.isThrough[0])
                {
                    mdl_ShootCurrentData.CurrentData.makeTrue();
                    mdl_ShootCurrentData.CurrentData.Current = gg.frameModel.kegsUpAfterThrough[0].kegsUp;
                    mdl_ShootCurrentData.CurrentData.throughid = 1;
                }
            }
        }
        else
        {
            FrameClass tt = session_pl2.getLastGame().frames[session_pl2.getLastGame().curFrame];
            if (!tt.frameModel.isThrough[0] && !tt.frameModel.isThrough[1])
            {
                mdl_ShootCurrentData.CurrentData.makeTrue();
                mdl_ShootCurrentData.CurrentData.throughid = 0;
            }
            else
            {
                if (tt.frameModel.isThrough[0])
                {
                    mdl_ShootCurrentData.CurrentData.makeTrue();
                    mdl_ShootCurrentData.CurrentData.Current = tt.frameModel.kegsUpAfterThrough[0].kegsUp;
                    mdl_ShootCurrentData.CurrentData.throughid = 1;
                }
            }
        }
        updateTopScreenGUI(isFirstPlayer);
    }

    public void updateTopScreenGUI(bool isPlayer1)
    {
        switch (GameParams.getGameMode())
        {           
            case GameModes.FUN:
            case GameModes.TUTORIAL:
                // In FUN and TUTORIAL, once the deciding game has ended (player 2's in two-player,
                // player 1's in one-player), the final scores go to PlayerPrefs; -1 for the second
                // result marks a one-player game.
                if (GameParams.gameTypePl == GameType.TWO_PLAYER && session_pl2.getLastGame().endOfGame || GameParams.gameTypePl == GameType.ONE_PLAYER && session_pl1.getLastGame().endOfGame)
                {
                    switch (GameParams.gameTypePl)
                    {
                        case GameType.TWO_PLAYER:
                            PlayerPrefs.SetInt("LASTGAMERESULT1", session_pl1.getLastGame().getScore());
                            PlayerPrefs.SetInt("LASTGAMERESULT2", session_pl2.getLastGame().getScore());
                            break;
                        case GameType.ONE_PLAYER:
                            PlayerPrefs.SetInt("LASTGAMERESULT1", session_pl1.getLastGame().getScore());
                            PlayerPrefs.SetInt("LASTGAMERESULT2", -1);
                            break;
                    }
                }
                // Both last games are always passed, even in one-player mode, with the local
                // player number fixed at 1.
                Game[] funGames = new Game[2];
                funGames[0] = session_pl1.getLastGame();
                funGames[1] = session_pl2.getLastGame();
                framesmanager.Manage(isPlayer1, funGames, GameParams.gameTypePl, 1);
                if (endOfGame())
                {
                    framesmanager.ShowTenFrame();
                }
                break;
            case GameModes.TRAIN:            
                // TRAIN and HOTSPLITS make no frame-panel update here; only the shared event and
                // the skip-button step below run.
                switch (OfflinePracticeInfo.prType)
                {
                    case OfflinePracticeInfo.PracticeType.MANUAL:
                        break;
                    case OfflinePracticeInfo.PracticeType.PRESET:
                    case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                        break;
                }
                break;
            case GameModes.HOTSPLITS:
                break;
            case GameModes.COMPETE:
                Game[] playerGame=new Game[2];
                playerGame[0] = session_pl1.getLastGame();
                playerGame[1] = session_pl2.getLastGame();
                string[] name = Managers.Bowling.BowlingGameManager.MachDate.ply_Alias.ToArray();
                int[] avers = new int[2];
                int[] ids=new int[2];
                // ids[0] is the local player. The opponent's index is 1 when we are player 1 and 0
                // otherwise. Our average is read at index player-1. Example: as player 2, other is
                // 0, so avers[0] comes from index 1 and avers[1] from index 0.
                ids[0] = Managers.PlayerManager.PlayerIdentifier();
                int player = Managers.Bowling.BowlingGameManager.getOurPlayerNumber();
                int other = 0;
                if (player == 1)
                    other = 1;
                else
                    other = 0;
                ids[1] = Managers.Bowling.BowlingGameManager.MachDate.ply_id[other];
                avers[0] = Managers.Bowling.BowlingGameManager.MachDate.ply_Averadge[player - 1];
                avers[1] = Managers.Bowling.BowlingGameManager.MachDate.ply_Averadge[other];
                framesmanager.Manage(isPlayer1, playerGame, GameType.TWO_PLAYER, Managers.Bowling.BowlingGameManager.getOurPlayerNumber());
                // The end-of-match layout depends on frame count: a game with FRAME_COUNT 12 gets
                // the ten-frame view and any other count gets the five-frame view.
                if (H2HManager.endOfGame)
                {
                    if (playerGame[0].FRAME_COUNT==12)
                        framesmanager.ShowTenFrame();
                    else
                    {
                            Debug.Log("Yes");
                            framesmanager.ShowFiveFrame(); 
                    }
                }
                break;
        }
        // Runs for every mode, after the mode-specific panel work.
        if (inGameGuiUpdate != null)
        {
            inGameGuiUpdate();
        }
        Debug.Log("UpdateGUI");
        test.skipbutton.SetActive(false);
       
    }

    public void SetNullResult()
    {
        // Ends the current throw with a false result and hides the skip button.
        test.endThrought(false);
        test.skipbutton.SetActive(false);
    }

    public void updateGameState(GameSession s1, GameSession s2)
    {
        // Games are compared pairwise by index, so s2 needs at least as many games as s1. The
        // higher score wins. On a tied score, the session with the lower averadge wins, and equal
        // averages give a draw. Example: 150 to 150 with averages 170 and 160 makes g1 LOOSE and
        // g2 WIN.
        List<Game> g1 = s1.getSessionGames();
        List<Game> g2 = s2.getSessionGames();
        for (int k = 0; k < g1.Count; k++)
        {
            int score1 = g1[k].getScore();
            int score2 = g2[k].getScore();
            if (score1 > score2)
            {
                g1[k].win = GameResult.WIN;
                g2[k].win = GameResult.LOOSE;
            }
            else if (score1 < score2)
            {
                g1[k].win = GameResult.LOOSE;
                g2[k].win = GameResult.WIN;
            }
            else if (s1.averadge > s2.averadge)
            {
                g1[k].win = GameResult.LOOSE;
                g2[k].win = GameResult.WIN;
            }
            else if (s1.averadge < s2.averadge)
            {
                g1[k].win = GameResult.WIN;
                g2[k].win = GameResult.LOOSE;
            }
            else
            {
                g1[k].win = GameResult.DRAW;
                g2[k].win = GameResult.DRAW;
            }
        }
    }

    public void changeToOther()
    {
        // leagueMode is set only at its declaration in this class. The lane moves to the
        // opponent's league lane: our number 1 shows player 2's lane with league index 2, and
        // otherwise player 1's lane with league index 1.
        if (leagueMode)
        {
            int laneNumber = 0;
            if (H2HManager.ourPlayerNumber == 1)
            {
                laneNumber = session_pl2.getLastGame().getLaneForLeague(2);                
            }
            else
            {
                laneNumber = session_pl1.getLastGame().getLaneForLeague(1);                
            }
            test.roadChanger.shiftToLaneNumber(laneNumber);
        }
    }
    
    public void changeToOurTurn(bool myTurnContinues)
    {
        // Nothing happens while our turn continues. On a new turn, pins and the played-back replay
        // are reset before the lane moves back to our league lane, or to the saved lane outside
        // league mode.
        if (!myTurnContinues)
        {
            //Gives reset to all ball data, speed, rotation and etc.
            test.cleanPins();
            
            //Resets played replay
            test.resetAfterMultiplayerReplay();
            if (leagueMode)
            {
                int laneNumber = 0;
                if (H2HManager.ourPlayerNumber == 1)
                {
                    laneNumber = session_pl1.getLastGame().getLaneForLeague(H2HManager.ourPlayerNumber);
                }
                else
                {
                    laneNumber = session_pl2.getLastGame().getLaneForLeague(H2HManager.ourPlayerNumber);
                }
                test.roadChanger.shiftToLaneNumber(laneNumber);
            }
            else
            {
                test.roadChanger.shiftToLaneNumber(RoadChanger.getCurrentLaneSaved());
            }
        }
    }

    public void replayDataRecived(byte[] replayData, bool shouldOverridePins, int ballOverrideId)
    {
        Debug.Log("Game mode " + GameParams.getGameMode());
        // Only COMPETE MODE1 plays received replays, and only non-null, non-empty data; outside
        // COMPETE the arrival is just logged on screen.
        if (GameParams.getGameMode() == GameModes.COMPETE)
        {
            if (GameParams.getGameSubMode() == GameSubMode.MODE1)
            {
                if (replayData != null)
                {
                    if (replayData.Length > 0)
                    {
                        test.playMultiplayerReplay(replayData, true, shouldOverridePins, ballOverrideId);
                    }
                }
            }
        }
        else
        {
            DebugOnScreen.Log("throughtRecivedDelegate: Throught recived in single player");
        }
    }

    public void newFrameRecived(FrameClass cc, bool isPlayer1, bool end, bool overrideThrought = true)
    {
        // Received frames are applied only in COMPETE mode, to the session chosen by isPlayer1.
        if (GameParams.getGameMode() == GameModes.COMPETE)
        {
            if (isPlayer1)
            {
                session_pl1.overwriteFrame(cc,  end,  overrideThrought);
            }
            else
            {
                session_pl2.overwriteFrame(cc,  end,  overrideThrought);
            }
        }
    }

    /// <summary>
    /// When android player finished his turn (replay recorded) we can send result to pc
    /// </summary>
    public void SendThrowData(int score, Models.mdl_Frame throwFrame, bool foul, int[] upKegs, int[] startUpKegs, byte[] replayData, bool isPlayer1, uint replayID)
    {
            // Nothing is sent without replay data. The drag points from DragManager go along with
            // the throw.
            if (replayData != null)
            {                                
                    H2HManager.sendThrowData(score, throwFrame, foul, upKegs, startUpKegs, replayData, replayID, DragManager.allPointsBack);                
            }
    }

    //one more (like reset) from local player in multiplayer (fun) or from the same player in fun game
    public void funLeave()
    {
        // Same restart sequence as restartGame, but without its mode and replayer checks;
        // funRematch below does the same for the remote player's request.
        test.restartGame(true);
        test.delegateUnhadnled();
    }
    //one more (like reset) from remote player in multiplayer (fun)
    public void funRematch()
    {
        test.restartGame(true);
        test.delegateUnhadnled();
    }
    public void deactivateChatBlock(int pl_id)
    {
    }

    public void chatMsgRecived(string text, int pl_id)
    {
    }

    public void reStart()
    {
        // Existing sessions are changed only in TRAIN, TUTORIAL and COMPETE. A full session (Count
        // equal to GAMES_IN_SESSION) restarts. So does a session whose current game is unfinished,
        // which drops that game's progress. A finished game gets a new game appended. Example:
        // GAMES_IN_SESSION 5 and 3 games with the last one finished gives a fourth game.
        if (session_pl1 != null)
        {
            if (GameParams.getGameMode() == GameModes.TRAIN || GameParams.getGameMode() == GameModes.TUTORIAL)
            {
                if (session_pl1.Count() == GAMES_IN_SESSION)
                {
                    session_pl1.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    session_pl2.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                }
                else
                {
                    if (!endOfGame())
                    {
                        session_pl1.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                        session_pl2.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    }
                    else
                    {
                        session_pl1.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                        session_pl2.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    }
                }
            }
            if (GameParams.getGameMode() == GameModes.COMPETE)
            {
                if (session_pl1.Count() == GAMES_IN_SESSION)
                {
                    session_pl1.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    session_pl2.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                }
                else
                {
                    if (!endOfGame())
                    {
                        session_pl1.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                        session_pl2.restartSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    }
                    else
                    {
                        session_pl1.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                        session_pl2.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
                    }
                }
            }

        }
        else
        {
            // No sessions yet: each player gets a fresh session with one game.
            session_pl1 = new GameSession();
            session_pl2 = new GameSession();
            session_pl1.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
            session_pl2.addGameToSession(GameParams.GetSetting(SettingType.FRAME_COUNT));
        }
        // In one-player mode, player 2's game is marked finished so isEndOfGame and processThrow's
        // turn check treat player 2 as done.
        if (GameParams.gameTypePl == GameType.ONE_PLAYER)
        {
            session_pl2.getLastGame().endOfGame = true;
        }

        // Player 1 is always the local player here, with the local alias and the same 8-byte
        // id-and-level packing as managePlayerNames.
        session_pl1.getLastGame().ourPlayer = true;
        session_pl1.getLastGame().playerName = PlayerManager.getAlias();
        byte[] temp = new byte[8];
        System.Array.Copy(BitConverter.GetBytes(Managers.PlayerManager.PlayerIdentifier()), 0, temp, 0, 4);
        System.Array.Copy(BitConverter.GetBytes(Managers.PlayerManager.GetLevel()), 0, temp, 4, 4);
        session_pl1.getLastGame().avatarPNGBytes = temp;
        
        // Oil is redrawn and the new state saved before the turn returns to player 1 and the GUI
        // is notified.
        test.oilGenerator.reloadAndRedrawOil();
        saveCurGame();
        isFirstPlayer = true;
        if (inGameGuiUpdate != null)
        {
            inGameGuiUpdate();
        }
        updateTopScreenGUI(isFirstPlayer);
    }
	public  GameType getGameType()
	{
		return  GameParams.gameTypePl;
	}

    public void switchOnePlayer()
    {
        // The player count is persisted only in TRAIN mode; other modes change it just for the
        // current run.
        GameParams.gameTypePl = GameType.ONE_PLAYER;
        if (GameParams.getGameMode() == GameModes.TRAIN)
        {
            PlayerPrefs.SetInt("game_player_count", (int)GameParams.gameTypePl);
        }
        test.restartGame(true);
    }
    /// <summary>
    /// The default of 12 frames is used when no count is given. New sessions are created after the
    /// scene restart, replacing any progress.
    /// </summary>
    public void switchTwoPlayers(int frameCount=12)
    {
        GameParams.gameTypePl = GameType.TWO_PLAYER;
        if (GameParams.getGameMode() == GameModes.TRAIN)
        {
            PlayerPrefs.SetInt("game_player_count", (int)GameParams.gameTypePl);
        }
        test.restartGame(true);
        session_pl1 = new GameSession();
        session_pl2 = new GameSession();
        session_pl1.addGameToSession(frameCount);
        session_pl2.addGameToSession(frameCount);
    }

    public Models.mdl_Frame ProcessThrow(int score, bool foul, int[] upKegs, ReplayManager replay, bool isPlayer1, ref bool swTurn, ref uint replayID)
    {
        // Passes both players' full game lists. swTurn and replayID come back through the ref
        // parameters.
        return processThrow(
            score,
            foul,
            upKegs,
            session_pl1.getSessionGames(),
            session_pl2.getSessionGames(),
            replay,
            isPlayer1,
            ref swTurn,
            ref replayID
            );
    }

    public bool isEndOfGame(Game game_pl1, Game game_pl2)
    {    
        // Two-player games end only when both games have ended; one-player games look only at
        // player 1.
        if (GameParams.gameTypePl == GameType.TWO_PLAYER)
        {
            if (game_pl1.endOfGame && game_pl2.endOfGame)
            {
                return true;
            }
        }
        else
        {
            if (game_pl1.endOfGame)
            {
                return true;
            }
        }
        return false;
    }

    public void updateTimeBar(float curVal, float maxVal, bool isPlayer1) {
	 	// Forwards the timer to the pin-spotter panel, with whether it is our turn, and to the
	 	// frames indicator.
	 	pinSpotterInfoPannel.updateTimeBar(Managers.Bowling.BowlingGameManager.isMyTurn(), isPlayer1, curVal, maxVal, false);
		framesmanager.UpdateIndication(curVal, maxVal);      
    }

    public void updateArchivementsMultiplayer()
    {
        // Runs only when the session is won. FIVE_GAME_WITHOUT_LOSS is flagged when the session
        // has more than one game and either side has zero wins. Every entry from MATCH_WIN_COUNT_1
        // through MATCH_WIN_COUNT_7 is flagged before the achievements are pushed.
        var isWinSession = HistoryWndManager.isWinSession(session_pl1, session_pl2);
        if (isWinSession)
        {
            leadArchMan.archivements[(int)LeadArchManager.Achivement.FIRST_MATCH_WIN].update = 1;
            if (session_pl1.Count() > 1)//Session Mode Achiv.
            {
                var w1 = HistoryWndManager.countWins(session_pl1.getSessionGames());
                var w2 = HistoryWndManager.countWins(session_pl2.getSessionGames());
                if (w1 == 0 || w2 == 0)
                {
                    leadArchMan.archivements[(int)LeadArchManager.Achivement.FIVE_GAME_WITHOUT_LOSS].update = 1;
                }
            }
            for (int k = (int)LeadArchManager.Achivement.MATCH_WIN_COUNT_1;
                k <= (int)LeadArchManager.Achivement.MATCH_WIN_COUNT_7; k++)
            {
                leadArchMan.archivements[k].update = 1;
            }
            leadArchMan.updateArchivements();
        }
    }

    /// <summary>
    /// Works on the last game in each list. When the match has already ended, no throw is made,
    /// null is returned and swTurn is false.
    /// </summary>
    Models.mdl_Frame processThrow(
        int score, bool foul, int[] upKegs,
        List<Game> lst_games_pl1,
        List<Game> lst_games_pl2,
        ReplayManager replayData,
        bool isPlayer1, ref bool swTurn, ref uint replayID)
    {
        Models.mdl_Frame mdl_f = null;

        Game game_pl1 = lst_games_pl1[lst_games_pl1.Count - 1];
        Game game_pl2 = lst_games_pl2[lst_games_pl2.Count - 1];
        bool switchTurn = false;
        if (!isEndOfGame(game_pl1, game_pl2))
        {
            if (isPlayer1)
            {
                // The frame index is captured before the throw so a frame advance can be detected
                // afterwards.
                int oldFrame = game_pl1.curFrame;
                mdl_f = game_pl1.makeThrow(score, foul, upKegs, replayData,ref processedReplay,ref replayID);
                saveCurGame();
                // && binds before ||, so a frame closes when (the frame advanced and the old frame
                // was before FRAME_COUNT-3) or the game ended. Example: FRAME_COUNT 12 and a move
                // from frame 3 to 4 closes the frame, since 3 < 9. The turn passes only if player
                // 2's game is still running in a two-player game.
                if (oldFrame != game_pl1.curFrame && oldFrame < game_pl1.FRAME_COUNT - 3 || game_pl1.endOfGame)//End of frame
                {
                    if (!game_pl2.endOfGame && GameParams.gameTypePl == GameType.TWO_PLAYER)
                    {
                        switchTurn = true;
                    }
                }

                if (oldFrame != game_pl1.curFrame || switchTurn || (game_pl1.endOfGame && game_pl2.endOfGame))
                {
                    UpdateKegs(upKegs, true, true);
                }
                else
                {
                    UpdateKegs(upKegs, foul, true);
                }

                switch (GameParams.getGameMode())
                {
                    case GameModes.TRAIN:
                        // TRAIN achievements are checked only for player 1, against the frame the
                        // throw was made in.
                        updateArchivement(game_pl1, oldFrame);
                        break;
                }
                
            }
            else
            {
                int oldFrame = game_pl2.curFrame;
                mdl_f = game_pl2.makeThrow(score, foul, upKegs,replayData, ref processedReplay, ref replayID);
                saveCurGame();
                // Same frame-closing rule for player 2; the turn returns as long as player 1's
                // game has not ended.
                if (oldFrame != game_pl2.curFrame && oldFrame < game_pl2.FRAME_COUNT - 3 || game_pl2.endOfGame)//End of frame
                {                        
                    if (!game_pl1.endOfGame)
                    {
                        switchTurn = true;
                    }
                }
                if (oldFrame != game_pl2.curFrame || switchTurn || (game_pl1.endOfGame && game_pl2.endOfGame))
                {
                    UpdateKegs(upKegs, true, true);
                }
                else
                {
                    UpdateKegs(upKegs, foul, true);
                }

            }

            // Once the throw ends the match: FUN reports analytics with player 1's score, and mode
            // NONE entered from COMPETE evaluates the multiplayer achievements.
            if (isEndOfGame(game_pl1, game_pl2))
            {
                switch (GameParams.getGameMode())
                {
                    case GameModes.FUN:
                        ClientAnalitics.funMatchCompleted(ClientAnalitics.Result.na, game_pl1.getScore());
                        break;
                    case GameModes.NONE:
                        if (GameParams.getPrevGameMode() == GameModes.COMPETE)
                        {
                            updateArchivementsMultiplayer();
                        }
                        break;
                }
            }
        }
        // swTurn is always written, as false when no switch happened.
        swTurn = switchTurn;
        return mdl_f;
    }

    /// <summary>
    /// Updates kegs
    /// </summary>
    /// <param name="upKegs">kegs state</param>
    /// <param name="foul">was foul</param>
    /// <param name="b">falg</param>
    private void UpdateKegs(int[] upKegs, bool foul, bool b)
    {
        switch (GameParams.getGameMode())
        {
            case GameModes.FUN:
                break;
            case GameModes.COMPETE:
                break;         
        }
    }

    public void ShowReplayInterface(GameSession s1, GameSession s2, int game, int frame)
    {
        test.ShowReplayInterface(s1, s2, game, frame);
    }

    public void showReplayer()
    {
        // The replayer opens only outside COMPETE mode.
        if (GameParams.getGameMode() != GameModes.COMPETE)
        {
            test.ShowReplayInterface(false);
        }
    }

    public void updateArchivement(Game game, int frame)
    {
        // Achievements count only with bumpers down; updateArchivements runs on every such call.
        if (!BumperManager.getRisen())
        {
            FrameClass gg = game.frames[frame];
            if (gg.frameModel.isSpare)
            {
                leadArchMan.archivements[(int)LeadArchManager.Achivement.FIRST_SPARE].update = 1;
            }
            // The strike run length is used directly as the achievement index. Example: 3 strikes
            // in a row flags archivements[3].
            int strikes = game.getStrikesInRow(frame);
            if (strikes > 0)
            {
                leadArchMan.archivements[strikes].update = 1;
            }

            // A converted split is looked up by name and flagged if found. Difficulties 1 to 4
            // flag their ALL_DIF entry, other values flag none, and FIRST_SPLIT_WITH_SPARE is
            // flagged whenever a split is found.
            if (gg.frameModel.isSpare && gg.frameModel.isSplit)
            {
                KegsAwailable spl = game.GetSplitId(gg.frameModel.kegsUpAfterThrough[0].kegsUp);
                if (spl != null)
                {
                    LeadArchManager.Archivement arch = leadArchMan.getArchivement(spl.name);
                    if (arch != null)
                    {
                        arch.update = 1;
                    }
                    switch (spl.difficulty)
                    {
                        case 1:
                            leadArchMan.archivements[(int)LeadArchManager.Achivement.ALL_DIF1_SPLITS].update = 1;
                            break;
                        case 2:
                            leadArchMan.archivements[(int)LeadArchManager.Achivement.ALL_DIF2_SPLITS].update = 1;
                            break;
                        case 3:
                            leadArchMan.archivements[(int)LeadArchManager.Achivement.ALL_DIF3_SPLITS].update = 1;
                            break;
                        case 4:
                            leadArchMan.archivements[(int)LeadArchManager.Achivement.ALL_DIF4_SPLITS].update = 1;
                            break;

                    }
                    leadArchMan.archivements[(int)LeadArchManager.Achivement.FIRST_SPLIT_WITH_SPARE].update = 1;
                }
            }
            leadArchMan.updateArchivements();

        }
    }

    public bool hasReplayRecordsLocal(int fr, int game, ref string name, GameSession ses)
    {
        // Returns false and leaves name unchanged when the game or frame index is out of range.
        bool hasRecord = false;
        if (ses.Count() > game && fr < ses.getSessionGames()[game].frames.Length)
        {
            FrameClass curFrame = ses.getSessionGames()[game].frames[fr];
            // Scans the replay slots from last to first, so the newest recorded throw of the frame
            // supplies the file name.
            for (int k = curFrame.frameModel.replayIDs.Length - 1; k >= 0; k--)
            {                
                if (curFrame.frameModel.replayIDs[k] != 0)
                {
                    name = FrameClass.generateFileName(curFrame.frameModel.replayIDs[k]);
                    hasRecord = true;
                    break;
                }
            }
        }
        return hasRecord;

    }
    /// <summary>
    /// Getting name of latest replay to form link
    /// </summary>
    /// <returns>replay name</returns>
    public string getLastReplayName()
    {
        string name = string.Empty;
        // Only COMPETE chooses the local player's session by player number; FUN and all other
        // modes read player 1's session.
        GameSession ses = session_pl1;
        switch (GameParams.getGameMode())
        {
            case GameModes.FUN:
                break;
            case GameModes.COMPETE:              
            switch (H2HManager.ourPlayerNumber)
            {
                case 1:
                    ses = session_pl1;
                    break;
                case 2:
                    ses = session_pl2;
                    break;
            }
                break;
        }
        if (ses != null)
        {
            int game = ses.Count() - 1;
            int frame = ses.getLastGame().curFrame;
            // Walks back from the current frame to frame 0 and stops at the first frame with a
            // replay.
            if (frame > 0)
            {
                for (; frame >= 0; frame--)
                {
                    if (hasReplayRecordsLocal(frame, game, ref name, ses))
                    {
                        break;
                    }
                }
            }
            else
            {
                // At frame 0 with no replay, the previous game is searched from its last frame
                // down to frame 1. If nothing is found, the empty string is returned.
                if (hasReplayRecordsLocal(frame, game, ref name, ses))
                {

                }
                else
                {
                    if (game > 0)
                    {
                        game--;
                        frame = ses.getSessionGames()[game].FRAME_COUNT - 1;
                        for (; frame > 0; frame--)
                        {
                            if (hasReplayRecordsLocal(frame, game, ref name, ses))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        return name;
    }

    internal void wearBallOffline()
    {
        // Nothing happens without a current ball. An authorized player's ball is worn by one
        // through ItemManager using its base id; otherwise the local condition drops by one and
        // stops at 0.
        var curBall = ClientItemManager.getCurrentBall();
        if (curBall != null)
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                ItemManager.CustomWearOf(curBall.base_ide, 1);
            }
            else
            {
                if (curBall.conditionCurrent > 0)
                {
                    curBall.conditionCurrent -= 1;
                }
            }
        }
    }
    /// <summary>
    /// Read by changeToOther and changeToOurTurn to choose league lanes over the saved lane.
    /// </summary>
    private bool leagueMode = true;
    /// <summary>
    /// is first player playing now
    /// </summary>
    [HideInInspector]
    public bool isFirstPlayer = true;
    /// <summary>
    /// all attempts in game common.
    /// </summary>
    [HideInInspector]
    public int attemptsCount = 2;
    public PinSpotterInfoPannel pinSpotterInfoPannel;
    public FramesManager framesmanager;
    public TopUIManager topUIMan;
    /// <summary>
    /// Passed by ref to each makeThrow call, which may replace it; it starts as an empty array.
    /// </summary>
    public byte[] processedReplay = new byte[0];
}
