/*
 * Keeps static client state about split money games: whether free or paid games are available,
 * whether one is paused, and a gotNewAttempt state. SplitMoneyGameManager, Connector and
 * PlayerReceiver events drive this state while the component is enabled. Login or registration
 * requests game status and counts, and the count and paused handlers set the flags. A newly added
 * split marks NEW_ATTEMPT in NONE, FUN or TRAIN mode. startGetMoney then waits for reconnects,
 * adjusts the view for the player's location and calls tryStartSplitsGame, which resumes a cached
 * reconnect, continues a paused game or starts a new one.
 */
using UnityEngine;
using Receiver;
using Models;
using Managers;

public class ClientGetMoneyManager : MonoBehaviour 
{
    public RunPsycsTest dataObject;

    public static bool pausedSplit = false;
    public static bool hasSplitGamesFree = false;
    public static bool hasSplitGamesPaid = false;
    public static bool recivedNewSplit = false;

    /// <summary>
    /// Handlers are attached on enable and removed on disable, so events that arrive while the
    /// component is disabled aren't seen.
    /// </summary>
    void OnEnable()
    {
        Connector.serverDisconnected += HandleserverDisconnected;
        SplitMoneyGameManager.isGameStatusPausedReturn += HandleisGameStatusPausedReturn;
        SplitMoneyGameManager.gameCountExist += HandlegameCountExist;
        SplitMoneyGameManager.noSplitPoint += HandlenoSplitPoint;
        SplitMoneyGameManager.splitGameIsPaused += HandlesplitGameIsPaused;
        SplitMoneyGameManager.endGameResult += HandleendGameResult;
        SplitMoneyGameManager.isNewGameSplitAdd += HandleisNewGameSplitAdd;
        PlayerReceiver.plyRegistrSuccessfully += HandleplyRegistrSuccessfully;
        PlayerReceiver.plyLoginSuccessfully += HandleplyLoginSuccessfully;
        SplitMoneyGameManager.startSplitGame += HandlestartSplitGame;
    }

    void OnDisable()
    {
        Connector.serverDisconnected -= HandleserverDisconnected;
        SplitMoneyGameManager.isGameStatusPausedReturn -= HandleisGameStatusPausedReturn;
        SplitMoneyGameManager.gameCountExist -= HandlegameCountExist;
        SplitMoneyGameManager.noSplitPoint -= HandlenoSplitPoint;
        SplitMoneyGameManager.splitGameIsPaused -= HandlesplitGameIsPaused;
        SplitMoneyGameManager.endGameResult -= HandleendGameResult;
        SplitMoneyGameManager.isNewGameSplitAdd -= HandleisNewGameSplitAdd;
        PlayerReceiver.plyRegistrSuccessfully -= HandleplyRegistrSuccessfully;
        PlayerReceiver.plyLoginSuccessfully -= HandleplyLoginSuccessfully;
        SplitMoneyGameManager.startSplitGame -= HandlestartSplitGame;
    }

    /// <summary>
    /// NOT_RECIVED after a disconnect; NO_NEW when an attempt is dropped or handled; NEW_ATTEMPT
    /// when a split arrived in a mode that can start one; STARTING once a start has been requested.
    /// </summary>
    public enum NewAttemptRecived
    {
        NOT_RECIVED,
        NO_NEW,
        NEW_ATTEMPT,
        STARTING
    }

    public static NewAttemptRecived gotNewAttempt;
    public bool startGetMoneyNewAttempt = false;

    /// <summary>
    /// Acts only on NEW_ATTEMPT, and only after ReconnectManager reports all reconnects received.
    /// FUN, TRAIN and NONE also need the RECONNECTED state, or the attempt is dropped, while
    /// HOTSPLITS and COMPETE always drop it. Each player location adjusts the view differently
    /// before the start.
    /// </summary>
    void startGetMoney()
    {
        if (gotNewAttempt == NewAttemptRecived.NEW_ATTEMPT && ReconnectManager.isAllReconnectsRecived())
        {
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                case GameModes.TRAIN:
                case GameModes.NONE:
                    if (ReconnectManager.reconnectState == ReconnectManager.ReconnectState.RECONNECTED)
                    {
                        switch (GameParams.playerLocation)
                        {
                            case PLAYER_STATE.BALL_RETURNER:
                                dataObject.selectManager.toSmallScreen(true, true);
                                startGetMoneyMode();
                                break;
                            case PLAYER_STATE.BUTTOM_MONITOR:
                                startGetMoneyMode();
                                break;
                            case PLAYER_STATE.UPPER_SCREEN:
                                dataObject.backToScene(true);
                                dataObject.draggable = true;
                                dataObject.toSmallScreen();
                                startGetMoneyMode();
                                break;
                            case PLAYER_STATE.START_POS:
                                dataObject.toSmallScreen();
                                startGetMoneyMode();
                                break;
                        }
                    }
                    else
                    {
                        gotNewAttempt = NewAttemptRecived.NO_NEW;
                    }
                    break;

                case GameModes.HOTSPLITS:
                    gotNewAttempt = NewAttemptRecived.NO_NEW;
                    break;

                case GameModes.COMPETE:
                    gotNewAttempt = NewAttemptRecived.NO_NEW;
                    break;
            }
        }
    }

    /// <summary>
    /// Requires ReconnectManager.splitReconnect to be non-null. Returns true when the reconnect
    /// data belongs to the same game as the current split info.
    /// </summary>
    private static bool hasCache()
    {
        return ReconnectManager.splitReconnect.gameId == HotSplitsInfo.splitInfo.gameID;
    }

    /// <summary>
    /// A reconnect cache for the current game resumes that game. A cache for another game leaves no
    /// attempt and marks reconnection done. Without a cache, a paused game is continued; otherwise
    /// a new game is requested.
    /// </summary>
    public static void tryStartSplitsGame()
    {
        if (ReconnectManager.splitReconnect != null)
        {
            if(hasCache())
            {
                SplitMoneyGameManager.TryContinueGame(true);
            }
            else
            {
                gotNewAttempt = NewAttemptRecived.NO_NEW;
                ReconnectManager.reconnectState = ReconnectManager.ReconnectState.RECONNECTED;
            }
        }
        else
        {
            if (pausedSplit)
            {
                SplitMoneyGameManager.ContinueSplitGame();
            }
            else
            {
                SplitMoneyGameManager.TryStartSplitGame();
            }
        }
    }

    void startGetMoneyMode()
    {
        gotNewAttempt = NewAttemptRecived.STARTING;
        tryStartSplitsGame();
    }

    #region splitFoodEvents

    /// <summary>
    /// Runs when the game starts: clears the attempt and the reconnect data, then moves dataObject
    /// to the top screen and starts hot splits.
    /// </summary>
    void HandlestartSplitGame(int obj)
    {
        gotNewAttempt = NewAttemptRecived.NO_NEW;
        ReconnectManager.reconnectState = ReconnectManager.ReconnectState.RECONNECTED;
        ReconnectManager.splitReconnect = null;
        dataObject.toTopScreenFromAny();
        dataObject.startHotSplits();
    }

    /// <summary>
    /// recivedNewSplit is set whatever the flag is; a true flag also marks free games as available.
    /// </summary>
    void HandleisNewGameSplitAdd(bool obj)
    {
        ClientGetMoneyManager.recivedNewSplit = true;

        if (obj)
        {
            switch (GameParams.getGameMode())
            {
                case GameModes.NONE:
                    gotNewAttempt = NewAttemptRecived.NEW_ATTEMPT;
                    break;
                case GameModes.FUN:
                    gotNewAttempt = NewAttemptRecived.NEW_ATTEMPT;
                    break;
                case GameModes.HOTSPLITS:
                    gotNewAttempt = NewAttemptRecived.NO_NEW;
                    break;
                case GameModes.TRAIN:
                    gotNewAttempt = NewAttemptRecived.NEW_ATTEMPT;
                    break;
                case GameModes.COMPETE:
                    gotNewAttempt = NewAttemptRecived.NO_NEW;
                    break;
            }

            hasSplitGamesFree = true;
        }
        else
        {
            gotNewAttempt = NewAttemptRecived.NO_NEW;
        }
    }

    /// <summary>
    /// When a game ends, all flags and the reconnect data are cleared and the counts are requested
    /// again; HandlegameCountExist receives them.
    /// </summary>
    void HandleendGameResult(int obj, mdl_Split_Money_Statistic stat)
    {         
        ReconnectManager.splitReconnect = null;
        pausedSplit = false;
        hasSplitGamesFree = false;
        hasSplitGamesPaid = false;
        SplitMoneyGameManager.GetEnableGameCount();
    }

    void HandlesplitGameIsPaused()
    {
        ReconnectManager.splitReconnect = null;
        pausedSplit = true;
    }

    void HandlenoSplitPoint()
    {
        hasSplitGamesFree = false;
        hasSplitGamesPaid = false;
    }

    /// <summary>
    /// count and payed set the free and paid flags independently; zero or a negative value clears a
    /// flag.
    /// </summary>
    void HandlegameCountExist(int count, int timeToNext, int payed)
    {
        if(count > 0)
        {
            hasSplitGamesFree = true;
        }
        else
        {
            hasSplitGamesFree = false;
        }

        if(payed > 0)
        {
            hasSplitGamesPaid = true;
        }
        else
        {
            hasSplitGamesPaid = false;
        }

        Logger.Global.LogInfo("Split game count:{0}, Payed game count:{1}", new object[] { count, payed });
    }

    void HandleisGameStatusPausedReturn(int gameCount, int money, int curLevel, int id, SplitMoneyGameType gtype)
    {
        pausedSplit = true;
    }

    /// <summary>
    /// Losing the server clears every flag and returns gotNewAttempt to NOT_RECIVED.
    /// </summary>
    void HandleserverDisconnected()
    {
        pausedSplit = false;
        hasSplitGamesFree = false;
        hasSplitGamesPaid = false;
        gotNewAttempt = NewAttemptRecived.NOT_RECIVED;
    }

    #endregion

    /// <summary>
    /// Login and registration both request the game status and the available game counts.
    /// </summary>
    void HandleplyLoginSuccessfully(int p_id, string pass)
    {
        SplitMoneyGameManager.GetGameStatus();
        SplitMoneyGameManager.GetEnableGameCount();
    }

    void HandleplyRegistrSuccessfully(int p_id, string pass)
    {
        SplitMoneyGameManager.GetGameStatus();
        SplitMoneyGameManager.GetEnableGameCount();
    }
}
