/*
 * Runs the client side of an online head-to-head bowling match by reacting to events raised by
 * BowlingGameManager, which OnEnable subscribes and OnDisable unsubscribes. isGameFind resets the
 * match state, then turn messages feed frames to the info screen and count the opponent replays
 * still expected. replayDataRecived fills a queue that Update plays one entry at a time. Our turn
 * is armed only once every expected replay has arrived, and a session end waits until every queued
 * replay has played. The static flags, together with BowlingGameManager's own turn state, decide
 * whether a throw is allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using Managers.Bowling;
using System;

public class H2HManager : MonoBehaviour {
    public RunPsycsTest dataObject;

    public InfoScreenManager infoManager;

    /// <summary>
    /// Each incoming chat message starts with this many changes of the player whose turn it is
    /// before its chat block is hidden.
    /// </summary>
    public static float throughtTime;
    private static int CHAT_TTL = 2;

    /// <summary>
    /// Set only by TryBeReadyForATurn and cleared whenever the turn changes hands, so a throw needs
    /// a fresh handshake each turn.
    /// </summary>
    private static bool readyForATurn;
    public static int GAMES_IN_SESSION = 5;
    /// <summary>
    /// The player id from the previous turn message, kept so that a change of player can be
    /// detected; -1 means no turn has been seen since the match started.
    /// </summary>
    private int oldPlId = -1;

    /// <summary>
    /// Downloaded replays waiting for playback in arrival order; Update takes entry 0 each time the
    /// lane can show a new replay.
    /// </summary>
    private List<byte[]> replayData;
    private List<bool> replayOverridePins;
    private List<int> replayOverrideBalls;

    public static event Action endSessionGame;

    /// <summary>
    /// False on the first readiness after the turn passes to us, and true for any later readiness
    /// in the same turn; passed to changeToOurTurn.
    /// </summary>
    private bool myTurnContinues;

    public static int ourPlayerNumber = 1; //1 or 2

    /// <summary>
    /// Holds -1 until a match is found, then the frame count that isGameFind receives.
    /// </summary>
    public static int GAME_FRAME_COUNT = -1;

    /// <summary>
    /// True only when no result has arrived, the game manager says it is our turn and the ready
    /// handshake has been done.
    /// </summary>
    public static bool allowedToThrough
    {
        get
        {
            return !endOfGame && BowlingGameManager.isMyTurn() && readyForATurn;
        }
    }

    public static void notReadyForATurn()
    {
        readyForATurn = false;
    }

    /// <summary>
    /// Counts opponent throws whose replay has not been downloaded yet; it rises on each opponent
    /// TSE_TURN message and falls on each replay callback, including failed ones.
    /// </summary>
    public static int replaysToPlay;

    private bool isSessionEnd;

    public static float totalTime = 20;

    private Dictionary<int, ChatData> chatData;

    public static bool endOfGame;

    public static GameResult gameResult;
    private bool updateAfterLoadSession;

    /// <summary>
    /// Marks the end as pending rather than acting at once, because TryEndSession holds it until
    /// the replays are done.
    /// </summary>
    private void sessionEnd()
    {
        Debug.Log("SESSION END RECIVED");
        endOfGame = false;
        isSessionEnd = true;

        TryEndSession();
    }

    private void TryEndSession()
    {

        // Every condition must hold at once, so while a replay is still pending or queued the end
        // is deferred, and Update keeps retrying it every frame.
        if (isSessionEnd && dataObject.isReadyForEndSession() && replaysToPlay <= 0 && replayData.Count == 0)
        {
            dataObject.resetAfterMultiplayerReplay();
            dataObject.switchToNone();
            if (FloatingMenu.isShow)
            {
                dataObject.floatingMenuManager.deactivateFloatingMenu();
            }

            if (endSessionGame != null)
                endSessionGame();
                
            // Clearing the flag makes the end-of-session work and the event fire only once for
            // each session-end message.
            isSessionEnd = false;
        }
    }

    void OnEnable()
    {
        BowlingGameManager.isGameFindReciver += isGameFind;
        BowlingGameManager.isMyTurnNow += myTurnNow;
        BowlingGameManager.notMyTurnNow += notMyTurn;
        BowlingGameManager.replayLoadedEvt += replayDataRecived;
        BowlingGameManager.repPatchLoad += OnReplayPatchLoaded;
        BowlingGameManager.isTurnIn += newTurnMessageArrived;
        BowlingGameManager.gameTimeReciver += gameTimeReciver;
        BowlingGameManager.isSessionEnd += sessionEnd;
        BowlingGameManager.enteredNewMsg += chatMsgRecived;
        BowlingGameManager.isGameResult += gameResultReciver;
        BowlingGameManager.isReconnectRequest += reconnectReqest;
        BowlingGameManager.isPlayerDisconnectFromRoom += HandleisPlayerDisconnectFromRoom;
        BowlingGameManager.opponent_vote += Handleopponent_vote;
    }

    void Handleopponent_vote(bool obj)
    {
        oppRematch = true;
    }

    /// <summary>
    /// The abandon score is taken from our slot, where player numbers are 1-based, so player 2
    /// reads index 1.
    /// </summary>
    private void HandleisPlayerDisconnectFromRoom(int obj)
    {
        int endMatchScore = BowlingGameManager.MachDate.playr_in_game_point[BowlingGameManager.getOurPlayerNumber() - 1];
        ClientAnalitics.matchAbandoned(ClientAnalitics.Reason.manual_exit, endMatchScore, 2);
        if (obj != Managers.PlayerManager.PlayerIdentifier())
        {
            // When the other player leaves, no more replays will come for the throws already
            // counted, so the counter is cut down: to 1 if a download is still running, so that
            // its callback brings it to 0, and otherwise straight to 0.
            if (replaysToPlay > 0)
            {
                if (Managers.NetworkReplayManager.isLoadingReplay)
                    replaysToPlay = 1;
                else
                    replaysToPlay = 0;
            }
        }
    }

    void OnDisable()
    {
        BowlingGameManager.isGameFindReciver -= isGameFind;
        BowlingGameManager.isMyTurnNow -= myTurnNow;
        BowlingGameManager.notMyTurnNow -= notMyTurn;
        BowlingGameManager.replayLoadedEvt -= replayDataRecived;
        BowlingGameManager.repPatchLoad -= OnReplayPatchLoaded;
        BowlingGameManager.isTurnIn -= newTurnMessageArrived;
        BowlingGameManager.gameTimeReciver -= gameTimeReciver;
        BowlingGameManager.isSessionEnd -= sessionEnd;
        BowlingGameManager.enteredNewMsg -= chatMsgRecived;
        BowlingGameManager.isGameResult -= gameResultReciver;
        BowlingGameManager.isReconnectRequest -= reconnectReqest;
        BowlingGameManager.isPlayerDisconnectFromRoom -= HandleisPlayerDisconnectFromRoom;
        BowlingGameManager.opponent_vote -= Handleopponent_vote;
    }

    private void reconnectReqest(Models.mdl_Reconnect_Request req)
    {
        
    }

    void gameResultReciver(GameResult result, bool isFail)
    {
        // Win is the starting value, so a result that matches no case is reported as a win.
        ClientAnalitics.Result res = ClientAnalitics.Result.win;

        switch (result)
        {
            case GameResult.LOOSE:
                res = ClientAnalitics.Result.fail;
                break;
            case GameResult.DRAW:
                res = ClientAnalitics.Result.na;
                break;
            case GameResult.WIN:
                res = ClientAnalitics.Result.win;
                break;
        }
        int endMatchScore = BowlingGameManager.MachDate.playr_in_game_point[BowlingGameManager.getOurPlayerNumber() - 1];
        ClientAnalitics.matchCompleted(res, endMatchScore, 2);

        ClientAnalitics.competeMatchCompleted(res, endMatchScore);
        // Setting endOfGame blocks throwing through allowedToThrough and stops Update from trying
        // to arm a new turn.
        BowlingGameManager.MachDate.isMatchEnded = true;
        endOfGame = true;
        gameResult = result;
        infoManager.updateTopScreenGUI(getIsFirstPlayer(BowlingGameManager.NowPlayerTurn));
        infoManager.isFirstPlayer = getIsFirstPlayer(BowlingGameManager.NowPlayerTurn);
    }

    private void chatMsgRecived(string text, int p_id)
    {
        // A newer message from the same player replaces the old one and restarts its TTL.
        if (chatData.ContainsKey(p_id))
        {
            chatData.Remove(p_id);
        }
        chatData.Add(p_id,new ChatData(text,CHAT_TTL));
        this.infoManager.chatMsgRecived(text, p_id);
    }

    private void gameTimeReciver(int time_show, Game_Status status, int start)
    {
        // During a throw the bar gets start - time_show (start 20 and time_show 5 give 15); in any
        // other status it gets 0.
        if (status == Game_Status.GS_THROW)
        {
            infoManager.updateTimeBar(start - time_show, start, getIsFirstPlayer(BowlingGameManager.NowPlayerTurn));
        }
        else
        {
            infoManager.updateTimeBar(0, start, getIsFirstPlayer(BowlingGameManager.NowPlayerTurn));
        }
    }

    private void changedTurn()
    {
        updateChatMessages();
    }

    /// <summary>
    /// Each ChatData is a reference type, so the decrement changes the stored entry without writing
    /// to the dictionary during the loop. The block is hidden only when the TTL hits exactly 0, so
    /// with a TTL of 2 it goes away on the second change of player after it arrived.
    /// </summary>
    private void updateChatMessages()
    {
        if (chatData != null)
        {
            foreach (int key in chatData.Keys)
            {
                ChatData d = chatData[key];
                d.ttl--;
                if (d.ttl == 0)
                {
                    infoManager.deactivateChatBlock(key);
                }
            }
        }        
    }

    private void newTurnMessageArrived(int pl_id, int frame_num, Models.mdl_Frame temp_frame, TURN_STATUS_EV tse, bool end)
    {
        // The first turn message after a match is found refreshes the loaded session once.
        if (updateAfterLoadSession)
        {
            updateAfterLoadSession = false;
            dataObject.updateAfterLoadSession(getIsFirstPlayer(BowlingGameManager.NowPlayerTurn), false);
        }

        if (oldPlId != pl_id)
        {
            changedTurn();
        }

        if (!BowlingGameManager.isMyTurnOld() && FloatingMenu.isShow)
        {
            dataObject.floatingMenuManager.deactivateFloatingMenu();
        }

        oldPlId = pl_id;

        // Opponent frames go to the info screen marked as remote, with a score of -1, and each
        // completed opponent throw (TSE_TURN) adds one expected replay, which blocks our next turn
        // until it arrives.
        if (pl_id != Managers.PlayerManager.PlayerIdentifier())
        {
            if (tse != TURN_STATUS_EV.TSE_START)
            {
                FrameClass fr = new FrameClass(FrameType.TWO_THROUGHT, 0);
                fr.frameModel.frameNumber = temp_frame.frameNumber;
                fr.frameModel.frameType = temp_frame.frameType;
                fr.frameModel.isFoul = temp_frame.isFoul;
                fr.frameModel.isSpare = temp_frame.isSpare;
                fr.frameModel.isSplit = temp_frame.isSplit;
                fr.frameModel.isStrike = temp_frame.isStrike;
                fr.frameModel.isThrough = temp_frame.isThrough;
                fr.frameModel.kegsUpAfterThrough = temp_frame.kegsUpAfterThrough;
                fr.frameModel.score = -1;
                fr.frameModel.throught_num = temp_frame.throught_num;

                infoManager.newFrameRecived(fr, getIsFirstPlayer(pl_id), end, true);
                if (tse == TURN_STATUS_EV.TSE_TURN)
                    replaysToPlay++;         
            }
            
        }
        else
        {
            // A skipped turn of ours means the server timed out our throw, so the local throw is
            // ended to match.
            if (tse == TURN_STATUS_EV.TSE_SKIP)
            {
                dataObject.endThroughtByTimeout();
            }
            if (tse != TURN_STATUS_EV.TSE_START)
            {
                FrameClass fr1 = new FrameClass(FrameType.TWO_THROUGHT, 0);
                fr1.frameModel.frameNumber = temp_frame.frameNumber;
                fr1.frameModel.frameType = temp_frame.frameType;
                fr1.frameModel.isFoul = temp_frame.isFoul;
                fr1.frameModel.isSpare = temp_frame.isSpare;
                fr1.frameModel.isSplit = temp_frame.isSplit;
                fr1.frameModel.isStrike = temp_frame.isStrike;
                fr1.frameModel.isThrough = temp_frame.isThrough;
                fr1.frameModel.kegsUpAfterThrough = temp_frame.kegsUpAfterThrough;
                fr1.frameModel.score = -1;
                fr1.frameModel.throught_num = temp_frame.throught_num;

                infoManager.newFrameRecived(fr1, getIsFirstPlayer(pl_id), end, false);
            }
            
        }

        infoManager.updateTopScreenGUI(getIsFirstPlayer(BowlingGameManager.NowPlayerTurn));
        infoManager.isFirstPlayer = getIsFirstPlayer(BowlingGameManager.NowPlayerTurn);
    }

    /// <summary>
    /// A player counts as first when it sits at index 0 of the match's player ids, when it is
    /// absent, or when there is no match data. For example, with ids [42, 17], 17 gives false while
    /// 42 and 99 give true.
    /// </summary>
    public static bool getIsFirstPlayer(int pl_id)
    {
        if (BowlingGameManager.MachDate != null)
        {
            int pl_idx = BowlingGameManager.MachDate.ply_id.IndexOf(pl_id);
            return pl_idx == 0 || pl_idx == -1;
        }
        else return true;
    }

    /// <summary>
    /// Sends a turn only in COMPETE mode with sub-mode MODE1; in any other mode it does nothing.
    /// </summary>
    public static void makeTurn()
    {
        if (GameParams.getGameMode() == GameModes.COMPETE &&
            GameParams.getGameSubMode() == GameSubMode.MODE1)
        {
            BowlingGameManager.MakeTurn();
        }
    }

    /// <summary>
    /// Override flags and ball ids are queued in arrival order and consumed alongside replayData in
    /// Update; a ball id below 0 is queued as -1.
    /// </summary>
    private void OnReplayPatchLoaded(string patch, int fromId, bool overrideKegs, int overrideBallId)
    {
        replayOverridePins.Add(overrideKegs);
        if (overrideBallId >= 0)
        {
            replayOverrideBalls.Add(overrideBallId);
        }
        else
        {
            replayOverrideBalls.Add(-1);
        }
    }

    /// <summary>
    /// The pending count drops even when the data is null, so a failed download still lets the turn
    /// and session proceed. A failed download drops its queued override flag and ball id, which follow
    /// those of the replays still queued, so later replays keep their own.
    /// </summary>
    private void replayDataRecived(byte[] arr)
    {
        if (arr != null)
        {
            if (replayData == null)
            {
                replayData = new List<byte[]>();
            }
            replayData.Add(arr);
        }        
        else if (replayOverridePins.Count > replayData.Count)
        {
            // Entries before index replayData.Count belong to replays that are already queued, so
            // the entry at that index belongs to the download that just failed.
            replayOverridePins.RemoveAt(replayData.Count);
            replayOverrideBalls.RemoveAt(replayData.Count);
        }

        replaysToPlay--;
    }
    public static bool oppRematch;

    /// <summary>
    /// Runs at the start of each match and must rebuild the replay queues, counters and chat state,
    /// because a previous match may have left entries in them.
    /// </summary>
    private void isGameFind(int frameCount)
    {
        dataObject.resetAfterMultiplayerReplay();

        ClientAnalitics.matchStarted(2);
        endOfGame = false;
        isSessionEnd = false;
        oppRematch = false;
        updateAfterLoadSession=true;
        ourPlayerNumber = BowlingGameManager.getOurPlayerNumber();
        GAME_FRAME_COUNT = frameCount;

        switch (GameParams.getGameMode())
        {
            case GameModes.FUN:
                break;
            case GameModes.TRAIN:
                break;
            case GameModes.COMPETE:
                break;
            case GameModes.NONE:
                break;
            case GameModes.HOTSPLITS:
                Managers.SplitMoneyGameManager.SetPause();
                break;
        }

        dataObject.switchToOnlineH2H();
        GameParams.SetSetting(SettingType.FRAME_COUNT, frameCount);

        dataObject.infoManager.matchStarted(frameCount);
        dataObject.infoManager.playerInfoRecived(0, 0, 0, 0);
        dataObject.infoManager.newGameStarted();
        dataObject.infoManager.loadFromGameData();
        dataObject.infoManager.managePlayerNames();
        dataObject.switchToTopScreenFromSmall();
        dataObject.infoManager.framesmanager.UpdateIndication(0, 0);

        applyOilToLane();

        // Turn readiness starts unset, so the first turn of ours goes through TryBeReadyForATurn
        // and its RedyToTurn handshake.
        readyForATurn = false;

        replayData = new List<byte[]>();
        replayOverridePins = new List<bool>();
        replayOverrideBalls = new List<int>();
        replaysToPlay = 0;
        chatData = new Dictionary<int, ChatData>();
        oldPlId = -1;
        infoManager.updateTopScreenGUI(getIsFirstPlayer(BowlingGameManager.NowPlayerTurn));
    }

    /// <summary>
    /// The oil indication comes from the room entry whose r_id matches the match room. The oil
    /// value is the match's own when it is above 0; otherwise it falls back to the tournament
    /// default in tournament play, or to the room default.
    /// </summary>
    private void applyOilToLane()
    {
        foreach (KeyValuePair<int, Models.mdl_Room_Date> pair in Parser.RoomParser.room_date_dic)
        {
            if (pair.Value.r_id == BowlingGameManager.MachDate.room_id)
            {
                GameParams.SetSetting(SettingType.SHOW_OIL_PATTERN, pair.Value.r_oil_indication);
                dataObject.applySetting(SettingType.SHOW_OIL_PATTERN, pair.Value.r_oil_indication);
                break;
            }
        }
        
        if(Managers.STurnamentManager.isTurnametnPlay)
        {
            Debug.LogError(BowlingGameManager.MachDate.oil);

            if (BowlingGameManager.MachDate.oil > 0)
            {

                dataObject.applySetting(SettingType.CHANGE_OIL, BowlingGameManager.MachDate.oil);
            }
            else
            {
                dataObject.applySetting(SettingType.CHANGE_OIL, Parser.RoomParser.tur_date_dic[Managers.STurnamentManager.tur.id].oil);
            }

            dataObject.oilGenerator.reloadAndRedrawOil();
        }
        else {

            if (BowlingGameManager.MachDate.oil > 0)
            {

                dataObject.applySetting(SettingType.CHANGE_OIL, BowlingGameManager.MachDate.oil);
            }
            else
            {
                dataObject.applySetting(SettingType.CHANGE_OIL, Parser.RoomParser.room_date_dic[BowlingGameManager.MachDate.room_id].r_oil);
            }

            dataObject.oilGenerator.reloadAndRedrawOil();
        }
        
    }

    /// <summary>
    /// Clearing the flag first forces a new readiness attempt even if the previous turn left it
    /// set.
    /// </summary>
    public void myTurnNow()
    {
        readyForATurn = false;
        TryBeReadyForATurn();
    }

    public void notMyTurn()
    {
        readyForATurn = false;
        myTurnContinues = false;
    }

    /// <summary>
    /// Arms our turn only when the lane is ready and no opponent replay is outstanding; when it
    /// fails, Update retries every frame while it is our turn. After RedyToTurn the lane is
    /// prepared according to where the player view is placed.
    /// </summary>
    public void TryBeReadyForATurn()
    {
        if (dataObject.isReadyForATurn() && !readyForATurn && replaysToPlay <= 0)
        {
            readyForATurn = true;
            BowlingGameManager.RedyToTurn();

            infoManager.changeToOurTurn(myTurnContinues);
            myTurnContinues = true; 
            if (GameParams.playerLocation == PLAYER_STATE.ORIGINAL)
                dataObject.delegateUnhadnled();
            
            if (GameParams.playerLocation == PLAYER_STATE.ON_PINDECK)
                dataObject.tapToSkipPinspotterAnim();
        }
    }

    public void Update()
    {
        // At most one replay starts per frame, and only when the lane is free for it. When an
        // override queue is empty the defaults are no pin override and ball -1.
        if (replayData != null && replayData.Count > 0 && dataObject.isReadyForNewReplay())
        {
            bool overrideKegs = replayOverridePins.Count > 0 ? replayOverridePins[0] : false;
            int overrideBall = replayOverrideBalls.Count > 0 ? replayOverrideBalls[0] : -1;

            infoManager.replayDataRecived(replayData[0], overrideKegs, overrideBall);

            replayData.RemoveAt(0);
            if (replayOverridePins.Count > 0)
            {
                replayOverridePins.RemoveAt(0);
            }
            if (replayOverrideBalls.Count > 0)
            {
                replayOverrideBalls.RemoveAt(0);
            }
        }

        if (BowlingGameManager.IsGameStart 
            && !endOfGame
            && BowlingGameManager.isMyTurn())
        {
            if (!readyForATurn)
            {
                TryBeReadyForATurn();
            }
        }
        TryEndSession();

    }

    /// <summary>
    /// Turns the 1-based numbers of standing pins into a 10-slot flag array; for example, upKegs
    /// {7, 10, 0} sets slots 6 and 9 to 1, and entries of 0 or below are ignored. The selected ball
    /// id and the current shoes id go with the throw, along with every match player id other than
    /// ours.
    /// </summary>
    public static void sendThrowData(int score, Models.mdl_Frame throwFrame, bool foul, int[] upKegs, int[] startUpKegs, byte[] replayData, uint replayid, List<Vector3> points)
    {
        int[] kegsUpServer = new int[10];
        for (int i = 0; i < kegsUpServer.Length; i++)
        {
            kegsUpServer[i] = 0;
        }
        for (int i = 0; i < upKegs.Length; i++)
        {
            if (upKegs[i] > 0)
            {
                kegsUpServer[upKegs[i] - 1] = 1;
            }
        }

        List<int> validTurn = new List<int>();
        validTurn.Add(ClientItemManager.selectedBallID);
        validTurn.Add(ClientItemManager.getCurrentShoesID());

        // other_players_id list
        List<int> otherPlayers = new List<int>();
        foreach (int plId in BowlingGameManager.MachDate.ply_id)
        {
            if (plId != Managers.PlayerManager.PlayerIdentifier())
            {
                otherPlayers.Add(plId);
            }
        }

        BowlingGameManager.SendThrow(score, throwFrame, foul, kegsUpServer, startUpKegs, replayData, otherPlayers, validTurn, replayid, points);
    }

    /// <summary>
    /// A chat message and the number of player changes left before its block is hidden.
    /// </summary>
    public class ChatData
    {
        public string msg;
        public int ttl;

        public ChatData(string s, int t)
        {
            ttl = t;
            msg = s;
        }
    }
}
