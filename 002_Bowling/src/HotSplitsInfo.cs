/*
 * Holds, in static fields, the state of the online split-money game and of offline practice.
 * HotSplitsInfo subscribes in its static constructor to SplitMoneyGameManager and sign-in events.
 * Server callbacks rebuild the current wave's splitID list, mirror it into the persisted splitInfo
 * session, and raise updateWnd. reportSplitsState records a throw's result locally and sends it
 * with SetSplit, and the approval callback HandlesetSplit then moves CurrentSplit on or ends the
 * wave. OfflinePracticeInfo keeps a manual and a preset practice session, records throws and
 * replays into the selected one, trims its history, and picks the next position by ordering and
 * play count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Managers;
using FSerialize;

public static class HotSplitsInfo
{
    //statics
    
    public static string SPLIT_SESSION_STORE = "splits_session.ses";
    public static int POSITIONS_IN_WAVE = 4;

	/// <summary>
	/// Splits of the current wave only, indexed by CurrentSplit; stays null until a split list or a
	/// reconnect arrives.
	/// </summary>
	public static List<SplitWithState> splitID;
	/// <summary>
	/// Session that spans every wave of one game; it is cleared when wave 1 starts or when a
	/// reconnect reports a different game id.
	/// </summary>
	public static SplitSessionInfo splitInfo = new SplitSessionInfo(SPLIT_SESSION_STORE);
    /// <summary>
    /// Id of the running game as given by startSplitGame; -1 until then.
    /// </summary>
    public static int cGameId = -1;
    public static Models.mdl_Split_Money_Statistic statCached = null;

    public static int CurrentSplit = 0;
    public static int currentWave = 1;

    public static bool moreSplits = false;
    public static bool gameContinues = false;

    /// <summary>
    /// Wakes the class when the game starts, so its constructor hooks the sign-in and split-game events
    /// before they are raised.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void WakeOnStart() { }

    /// <summary>
    /// Loading the session and cached stats here means they are ready before any event handler
    /// reads them.
    /// </summary>
    static HotSplitsInfo()
	{
        DebugOnScreen.Log("CONSTRUCTOR CALL FROM HOST SPLITS INFO");
        SplitMoneyGameManager.setSplit += HandlesetSplit;
        SplitMoneyGameManager.splitsIdSended += HandlesplitsIdSended;
        SplitMoneyGameManager.endGameResult += HandleendGameResult;
        SplitMoneyGameManager.IsReconnectComplit += HandleIsReconnectComplit;
        SplitMoneyGameManager.splitGameIsPaused += HandlesplitGameIsPaused;
        SplitMoneyGameManager.startSplitGame += HandlestartSplitGame;
        SplitMoneyGameManager.playerSplitGameStat += HandleplayerSplitGameStat;

        Receiver.PlayerReceiver.plyRegistrSuccessfully += HandleplyRegistrSuccessfully;
        Receiver.PlayerReceiver.plyLoginSuccessfully += HandleplyLoginSuccessfully;

        splitInfo.load(); 
        loadStatsCashed();
    }
	
    /// <summary>
    /// A missing key yields the empty default, so statCached stays null until the server sends
    /// statistics.
    /// </summary>
    static void loadStatsCashed()
    {
        string data = PlayerPrefs.GetString("getmoney_stats",String.Empty);
        if (data != String.Empty)
        {
            statCached = FastSerialize.DeserializeFomStr<Models.mdl_Split_Money_Statistic>(data);
        }

    }
    /// <summary>
    /// Skips writing when nothing is cached, so a null never overwrites statistics already stored.
    /// </summary>
    static void saveStatsCashed()
    {
        if (statCached != null)
        {
            string data = FastSerialize.SerializeToStr(statCached);
            PlayerPrefs.SetString("getmoney_stats", data);
        }
    }

    /// <summary>
    /// Login and registration both ask for fresh statistics; the reply arrives through
    /// HandleplayerSplitGameStat.
    /// </summary>
    static void HandleplyLoginSuccessfully(int p_id, string pass)
    {
        DebugOnScreen.Log("Getting Split STATS Login");
        SplitMoneyGameManager.GetGameSplitStatistic();
    }

    static void HandleplyRegistrSuccessfully(int p_id, string pass)
    {
        DebugOnScreen.Log("Getting Split STATS register");
        SplitMoneyGameManager.GetGameSplitStatistic();
    }

    static void HandleplayerSplitGameStat(Models.mdl_Split_Money_Statistic obj)
    {
        statCached = obj;
        saveStatsCashed();
    }

    /// <summary>
    /// Raised by HandlesetSplit once the last split of a wave is approved.
    /// </summary>
    public static event System.Action waveEnded;

    public static event System.Action updateWnd;
    /// <summary>
    /// True from approval of a wave's last split until the next game start, reconnect or game end.
    /// </summary>
    public static bool waveEnd = false;

    static void HandlestartSplitGame(int id)
    {
        waveEnd = false;
        cGameId = id;
    }
    /// <summary>
    /// Rebuilds the wave after a reconnect. tmp_game_split_id and tmp_game_split_action are splits
    /// the server has results for, and splits_id are unplayed ones. This wave's played splits go
    /// first, so CurrentSplit ends on the first unplayed one: with lvl 2, two played and two
    /// unplayed splits, CurrentSplit is 2. Played splits of other waves only update the session.
    /// Indexing at splitID[CurrentSplit] expects at least one unplayed split.
    /// </summary>
    static void HandleIsReconnectComplit(List<int> tmp_game_split_id, List<bool> tmp_game_split_action, List<int> splits_id, int lvl)
    {
        waveEnd = false;
        bool clear=false;
        // A different game id means the stored session belongs to another game, so it is discarded
        // and retagged.
        if (cGameId != splitInfo.gameID)
        {
            splitInfo.clearCashed();
            splitInfo.gameID = cGameId;
            clear = true;
        }

        CurrentSplit = 0;
        currentWave = lvl;

        splitID = new List<SplitWithState>();

        for (int i = 0; i < tmp_game_split_id.Count; i++)
        {
            // dailyCash, keyed by split id, gives the difficulty, which is used as the wave
            // number.
            if (ClientSideManager.dailyCash[tmp_game_split_id[i]].difficulty==lvl)
                {
                    CurrentSplit++;
                    splitID.Add(new SplitWithState(tmp_game_split_id[i], tmp_game_split_action[i], true, ClientSideManager.dailyCash[tmp_game_split_id[i]].difficulty));
                }
                splitInfo.updateSplit(new SplitWithState(tmp_game_split_id[i], tmp_game_split_action[i], true, ClientSideManager.dailyCash[tmp_game_split_id[i]].difficulty));
        }
        
        for (int i = 0; i < splits_id.Count; i++)
        {
            splitID.Add(new SplitWithState(splits_id[i], false, false, ClientSideManager.dailyCash[splits_id[i]].difficulty));
            splitInfo.updateSplit(new SplitWithState(splits_id[i], false, false, ClientSideManager.dailyCash[splits_id[i]].difficulty));
        }

        moreSplits = true;
        gameContinues = true;

        // If the session has the current split marked as played but the server list does not, the
        // stored result is sent again: a true state becomes up_num 0 (cleared), false becomes 1.
        SplitWithState currSplit = splitID[CurrentSplit];
        foreach (SplitWithState split in splitInfo.allSplitsPlayed)
        {
            if ((currSplit.id == split.id) && !currSplit.played && (split.played))
            {
                int up_num = (split.state) ? 0 : 1;
                reportSplitsState(up_num, false);
                break;
            }
        }

        splitInfo.save();
        if (updateWnd != null)
            updateWnd();
    }
    static void HandlesplitGameIsPaused()
    {
        moreSplits = true;
        gameContinues = false;

        splitInfo.save();
    }
    /// <summary>
    /// The server's final statistics replace the cache and are persisted together with the session.
    /// </summary>
    static void HandleendGameResult(int obj, Models.mdl_Split_Money_Statistic stat)
    {
        moreSplits = true;
        gameContinues = false;
        waveEnd = false;
        statCached = stat;

        splitInfo.save();
        saveStatsCashed();
    }
    /// <summary>
    /// Receives the splits of a new wave. Wave 1 starts a clean session tagged with cGameId; later
    /// waves append to allSplitsPlayed, so the session keeps the whole game.
    /// </summary>
    static void HandlesplitsIdSended(List<int> splits_id, int lvl)
    {
        CurrentSplit = 0;
        currentWave = lvl;

        if (currentWave == 1)
        {
            splitInfo.clearCashed();
            splitInfo.gameID = cGameId;
        }

        splitID = new List<SplitWithState>();

        for (int i = 0; i < splits_id.Count; i++)
        {
            splitID.Add(new SplitWithState(splits_id[i], false, false, ClientSideManager.dailyCash[splits_id[i]].difficulty));
            splitInfo.allSplitsPlayed.Add(new SplitWithState(splits_id[i], false, false, ClientSideManager.dailyCash[splits_id[i]].difficulty));
        }

        moreSplits = true;
        gameContinues = true;

        splitInfo.save();
        if (updateWnd != null)
            updateWnd();

    }



    /// <summary>
    /// A split counts as cleared only when no pins stand and there was no foul: up_num 0 without
    /// foul gives true, up_num 2 or any foul gives false. Both flags stay false until the server
    /// approves through HandlesetSplit. The session is saved before sending, so
    /// HandleIsReconnectComplit can resend the result.
    /// </summary>
    public static void reportSplitsState(int up_num, bool isFoul)
    {
        bool state = ((up_num == 0) && !isFoul);
        gameContinues = false;
        moreSplits = false;

        splitID[CurrentSplit].state = state;
        splitID[CurrentSplit].played = true;
        // Only the first session entry with this id is updated.
        foreach (SplitWithState split in splitInfo.allSplitsPlayed)
        {
            if (split.id == splitID[CurrentSplit].id)
            {
                split.played = true;
                split.state = state;
                break;
            }
        }

        splitInfo.save();
        SplitMoneyGameManager.SetSplit(splitID[CurrentSplit].id, state);
    }
    //Operations after server returns approve for splitState
    static void HandlesetSplit()
    {
        gameContinues = true;
        if (CurrentSplit < splitID.Count - 1)
        {
            CurrentSplit++;
            moreSplits = true;
            if (updateWnd != null)
                updateWnd();

        }
        else
        {
            waveEnd = true;
            if (waveEnded != null)
            {
                waveEnded();
            }


            if (updateWnd != null)
                updateWnd();
        }
        SplitMoneyGameManager.GetGameSplitStatistic();
    }

        // Should be called from Wnd_Level to ADD replay record to current wave
        public static void AddReplayRecord(byte[] replayData, int[] upPins, bool isFoul)
        {
            if (replayData == null)
                replayData = new byte[0];
            int id = splitID[CurrentSplit].id;
            int priceMoney = ConfigManager.SMG_SPLIT_PRIZE_MONEY1[splitID[CurrentSplit].wave_id-1];
            FrameClass replayFrame = new FrameClass(FrameType.ONE_THROUGHT, id);
            replayFrame.frameModel.score = priceMoney;

            if (replayData.Length > 0)
            {
                replayFrame.frameModel.replayIDs[0] = FrameClass.generateReplayID();
                ReplayManager.saveRecordArray(FrameClass.generateFileName(replayFrame.frameModel.replayIDs[0]), replayData);
            }
            else
                replayFrame.frameModel.replayIDs[0] = 0;

            replayFrame.frameModel.kegsUpAfterThrough[0].kegsUp = Game.makeUpKegs(upPins);
                replayFrame.frameModel.isFoul[0] = isFoul;
            splitInfo.frameClass.Add(replayFrame);
        }



        /// <summary>
        /// Returns, per id, down_count divided by throw_count from the cached statistics, for
        /// example 3 of 4 gives 0.75; an id with no throws gives 0. Needs statCached to be loaded.
        /// </summary>
        public static List<float> getPercentForList(List<int> ids)
        {
            List<float> retval = new List<float>();

            float iis;
            foreach (int id in ids)
            {
                int innI = HotSplitsInfo.statCached.down_count[id];
                int iisI = HotSplitsInfo.statCached.throw_count[id];
                
                iis = innI;

            if (iisI == 0)
                    {iis = 0f;
            }  else  { iis = ((float)innI) / iisI;}

                retval.Add(iis);
            }
            return retval;
        }

        /// <summary>
        /// Lists every session split whose state is false, which includes splits not yet played as
        /// well as failed ones, in session order.
        /// </summary>
        public static List<int> getLastUnclearedIds()
        {
            List<int> retval = new List<int>();
            foreach (var split in splitInfo.allSplitsPlayed)
            {
                if (!split.state)
                    retval.Add(split.id);
            }
            return retval;
        }
    }


/// <summary>
/// Practice mode runs offline; results go only to local sessions, counters and analytics.
/// </summary>
public static class OfflinePracticeInfo
{
    public enum Ordering  { ORDERED, SHUFFLE }
    public enum PlayCount { ONE_TIME, INFINITY }
    public enum PracticeStates { BEFORE_THROUGHT, AFTER_THROUGHT }
    public enum PracticeType { MANUAL, PRESET, PRESET_SELTENOR }

    public static string PRACTICE_SESSION_STORE_MAN = "practice_session_man.ses";
    public static string PRACTICE_SESSION_STORE_PRES = "practice_session_pres.ses";

    /// <summary>
    /// Most results and replay frames kept in the practice session.
    /// </summary>
    public static int leftReplayCount = 20;

    /// <summary>
    /// Calculations turn ON and OFF
    /// </summary>
    public static bool ComputerThrought = false;
    public static bool PlaceFull = false;

    public static UnityEngine.Vector3 ballHitPin = UnityEngine.Vector3.zero;

    /// <summary>
    /// Lifetime count kept in PlayerPrefs, so it survives restarts.
    /// </summary>
    public static int positionsPlayedAllTime
    {
        get { return PlayerPrefs.GetInt("positionsPlayedAllTime", 0); }
        set { PlayerPrefs.SetInt("positionsPlayedAllTime", value); }
    }

    /// <summary>
    /// True once more than 10 positions were played in all and the popup was not hidden: 11
    /// positions with the stored flag 0 gives true. Setting false stores 1 and hides it; setting
    /// true shows it again.
    /// </summary>
    public static bool NeedToShowPopup
    {
        get { return positionsPlayedAllTime > 10 && PlayerPrefs.GetInt("NeedtoShow", 0) == 0; }
        set
        {
            int hidden = value ? 0 : 1;
            PlayerPrefs.SetInt("NeedtoShow", hidden);
        }
    }
    public static PracticeStates practiceState = PracticeStates.BEFORE_THROUGHT;

    /// <summary>
    /// Positions available to this practice run; calcNewOfflinePositionID returns indices into this
    /// list.
    /// </summary>
    public static List<KegsAwailable> positions;

    public static List<KegsAwailable> playedPostions;

    public static PracticeType prType = PracticeType.MANUAL;

    public static int currentPostion;
    public static int nextPosition;
    public static PlayCount playCount;
    public static Ordering ordering;

    public static int positionsPlayed;
    public static int positionsHit;

    public static SplitSessionInfo practiceInfo_Manual = new SplitSessionInfo(PRACTICE_SESSION_STORE_MAN);
    public static SplitSessionInfo practiceInfo_Preset = new SplitSessionInfo(PRACTICE_SESSION_STORE_PRES);
    /// <summary>
    /// Both preset types share one store, so switching between them keeps the same history. The
    /// setter replaces the field matching prType.
    /// </summary>
    public static SplitSessionInfo practiceInfo { 
        get {
            switch (prType) 
            { 
                case PracticeType.MANUAL:
                    return practiceInfo_Manual;
                case PracticeType.PRESET:
                case PracticeType.PRESET_SELTENOR:
                    return practiceInfo_Preset;
            }
            return practiceInfo_Manual;
        }
        set
        {
            switch (prType)
            {
                case PracticeType.MANUAL:
                    practiceInfo_Manual = value;
                    break;
                case PracticeType.PRESET:
                case PracticeType.PRESET_SELTENOR:
                    practiceInfo_Preset = value;
                    break;
            }
        }
    }
    static OfflinePracticeInfo()
    {
        practiceInfo_Manual.load();
        practiceInfo_Preset.load();
    }

    /// <summary>
    /// Zeroes the run's hit and play counters, then saves the selected session.
    /// </summary>
    public static void resetSavedStats()
    {
        positionsPlayed = 0;
        positionsHit = 0;
        practiceInfo.save();
    }

    /// <summary>
    /// Keeps the newest leftReplayCount entries: with 23 results and a cap of 20, the oldest 3 are
    /// removed. Frames are trimmed to the same size, and clearReplays is called on each frame
    /// before it is dropped.
    /// </summary>
    public static void leaveOnlyLastPos()
    {
        if (practiceInfo.allSplitsPlayed.Count > leftReplayCount)
        {
            practiceInfo.allSplitsPlayed.RemoveRange(0, practiceInfo.allSplitsPlayed.Count - leftReplayCount);
            for (int i = 0; i < practiceInfo.frameClass.Count - leftReplayCount; i++)
            {
                practiceInfo.frameClass[i].clearReplays();
            }
            practiceInfo.frameClass.RemoveRange(0, practiceInfo.frameClass.Count - leftReplayCount);
        }
    }

    /// <summary>
    /// Uses the same cleared rule as the online game. For a computer throw nothing is recorded or
    /// counted; only practiceState moves to AFTER_THROUGHT.
    /// </summary>
    public static void reportSplitsState(int up_num, bool isFoul, KegsAwailable k)
    {
        if (!ComputerThrought)
        {
            bool state = ((up_num == 0) && !isFoul);

            SplitWithState th = new SplitWithState(k.number, state, true, k.difficulty);

            practiceInfo.allSplitsPlayed.Add(th);
            leaveOnlyLastPos();

            practiceInfo.save();

            positionsPlayed++;
            positionsPlayedAllTime++;

            ClientAnalitics.Result result;

            if (state)
            {
                result = ClientAnalitics.Result.win;
                positionsHit++;
            }
            else
            {
                result = ClientAnalitics.Result.fail;
            }

            ClientAnalitics.practicePositionsCompleted(result, up_num);
        }
        practiceState = PracticeStates.AFTER_THROUGHT;

    }
    /// <summary>
    /// Stores a player throw with score 0. The second pin slot keeps the position's starting pins
    /// k.kegs, so the frame holds both the setup and the result. For a computer throw in TEST
    /// simulation, only a strike (every upPins entry 0) is saved as the reference replay for that
    /// position.
    /// </summary>
    public static void AddReplayRecord(byte[] replayData, int[] upPins, bool isFoul, KegsAwailable k)
    {
        if (!ComputerThrought)
        {
            if (replayData == null)
                replayData = new byte[0];
            int id = k.number;

            FrameClass replayFrame = new FrameClass(FrameType.ONE_THROUGHT, id);
            replayFrame.frameModel.score = 0;

            if (replayData.Length > 0)
            {
                replayFrame.frameModel.replayIDs[0] = FrameClass.generateReplayID();
                ReplayManager.saveRecordArray(FrameClass.generateFileName(replayFrame.frameModel.replayIDs[0]), replayData);
            }
            else
                replayFrame.frameModel.replayIDs[0] = 0;

            replayFrame.frameModel.kegsUpAfterThrough[0].kegsUp = Game.makeUpKegs(upPins);
            replayFrame.frameModel.kegsUpAfterThrough[1].kegsUp = k.kegs;
            replayFrame.frameModel.isFoul[0] = isFoul;
            practiceInfo.frameClass.Add(replayFrame);
        }
        else
        {
            if (ForCalculations.doSimulate && ForCalculations.mode == ForCalculations.ThroghtSimulation.TEST)
            {
                bool strike = true;
                for (int i = 0; i < upPins.Length; i++)
                {
                    if (upPins[i] > 0)
                        strike = false;
                }

                if (strike)
                    ReplayManager.saveRecordArrayEditor(getReplayNameById(k.number), replayData);
            }
        }
    }

    /// <summary>
    /// For id 7 this gives "ReplayPractice/referenceReplay_7", a resource path without extension.
    /// </summary>
    public static string getReplayPathById(int id)
    {
        return "ReplayPractice/" + getReplayResourceNameById(id);
    }

    public static string getReplayResourceNameById(int id)
    {
        return "referenceReplay_" + id;
    }

    /// <summary>
    /// File name with the ".bytes" extension, used when saving reference replays in TEST mode.
    /// </summary>
    public static string getReplayNameById(int id)
    {
        return "referenceReplay_" + id + ".bytes";
    }

    //for auto switch
    public static void switchToNewPositionID()
    {
        currentPostion = nextPosition;
        practiceState = PracticeStates.BEFORE_THROUGHT;

        ballHitPin = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// In order, the next index is the number of positions played: with 5 positions and 5 played,
    /// ONE_TIME gives -1 (finished), and INFINITY restarts at 0 with an empty history. SHUFFLE with
    /// INFINITY draws any position, repeats allowed. SHUFFLE with ONE_TIME draws among unplayed
    /// positions and maps the pick back to its index in positions. After a computer throw
    /// nextPosition is left unchanged.
    /// </summary>
    public static void calcNewOfflinePositionID()
    {
        if (!ComputerThrought)
        {
            nextPosition = playedPostions.Count;

            if (nextPosition >= positions.Count)
            {
                if (playCount == PlayCount.ONE_TIME)
                {
                    nextPosition = -1;
                }
                else // if (playCounting == PlayCount.INFINITY)
                {
                    nextPosition = 0;
                    playedPostions = new List<KegsAwailable>();
                }
            }

            if (nextPosition != -1)
            {
                if (ordering == Ordering.SHUFFLE)
                {
                    if (playCount == PlayCount.INFINITY)
                    {
                        nextPosition = UnityEngine.Random.Range(0, positions.Count);
                    }
                    else // if (playCounting == PlayCount.ONE_TIME)
                    {
                        List<KegsAwailable> unplayedPositions = new List<KegsAwailable>();
                        foreach (KegsAwailable pos in positions)
                        {
                            if (!playedPostions.Contains(pos))
                            {
                                unplayedPositions.Add(pos);
                            }
                        }

                        if (unplayedPositions.Count > 0)
                        {
                            int newPosition = UnityEngine.Random.Range(0, unplayedPositions.Count);
                            nextPosition = positions.IndexOf(unplayedPositions[newPosition]);
                        }
                    }
                }
            }
        }
        // Reset on every call, so the computer flag covers a single throw cycle.
        ComputerThrought = false;
    }
}
