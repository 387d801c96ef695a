using Common;
using FSerialize;
using Models;
using Parser;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Managers.Bowling
{
    /// <summary>
    /// Client of one online head-to-head bowling match. Requests go on OperationCodes.CC_GAME with
    /// the Game_Code under key 1 and their data from key 2 on; BowlingGameOperationManager hands the
    /// server's replies and events to the _Returned_ / _EReturned_ methods, which keep the match
    /// state and raise the events below.
    /// </summary>
    public static class BowlingGameManager
    {
        #region Events
        public static event Action<int> isGameFindReciver;
        public static event Action<STAY_GAME_CODE> isGameFindStayReciver;
        public static event GameStatusReciverEventHandler gameStatusReciver;
        public static event ActionEventHandler isGameStartReciver;
        public static event TimerShowerEventHandler gameTimeReciver;
        public static event TurnEvtHandler isTurnIn;
        public static event ActionEventHandler isMyTurnNow;
        public static event ActionEventHandler notMyTurnNow;
        public static event ActionMsgEventHandler enteredNewMsg;
        public static event GameResulEventHandler isGameResult;
        public static event Action endgame;
        public static event ActionEventHandler isSessionEnd;
        public static event Action<bool> opponent_vote;
        public static event Action<REMATCH_STATE, int> rematchStarted;
        public static event Action<int> isOpponentLeft;
        public static event Action<int> isPlayerDisconnectFromRoom;
        public static event Action<int> isPlayerReconnectToRoom;
        public static event Action<mdl_Reconnect_Request> isReconnectRequest;
        public static event ActionEventHandler isReconnectFail;
        public static event RoomStatisticLoad playerCountInRooms;
        public static event Action<string, int, bool, int> repPatchLoad;
        public static event ReplayLoadEventHandler replayLoadedEvt;
        #endregion

        #region State
        public static mdl_Match_Player_Data MachDate;
        public static int roomID;
        public static int findroomID;
        /// <summary>
        /// Id of the player whose turn it is; -1 before the first match.
        /// </summary>
        public static int NowPlayerTurn = -1;
        public static Game_Code StatusGame = Game_Code.G_STOP_SEARCH_GAME;
        public static bool IsGameStart;
        public static bool IsChallengeGame;
        public static bool isGameFind;
        public static bool isSerchingForGame;
        /// <summary>
        /// Opened at the end of a game; ReGameVoite sends one vote while it is set.
        /// </summary>
        public static bool isVoite;
        /// <summary>
        /// Set when a turn message gives us the turn, cleared when our throw has been played out.
        /// </summary>
        public static bool recivedTurn;
        /// <summary>
        /// Turn timer from the last G_TIME_SEND: seconds left and the turn's full length.
        /// </summary>
        public static float time_show;
        public static float start;

        /// <summary>
        /// Our throws waiting for their replay upload; each goes out with the replay's address.
        /// </summary>
        private static Queue<Dictionary<byte, object>> pendingThrows = new Queue<Dictionary<byte, object>>();
        #endregion

        static BowlingGameManager()
        {
            NetworkReplayManager.repUpLoadComplit += ThrowReplayUploaded;
            NetworkReplayManager.repUpLoadErrorMsg += (error, sendTo) => ThrowReplayUploaded(string.Empty, sendTo);
            NetworkReplayManager.repLoadComplit += ReplayLoaded;
            NetworkReplayManager.repLoadErrorMsg += error => ReplayLoaded(null);
        }

        #region Queries
        /// <summary>
        /// The turn is ours by the player ids alone.
        /// </summary>
        public static bool isMyTurnOld()
        {
            return PlayerManager.isPlayerAuthorized && NowPlayerTurn == PlayerManager.PlayerIdentifier();
        }

        /// <summary>
        /// The turn is ours and its turn message has not been used by a throw yet.
        /// </summary>
        public static bool isMyTurn()
        {
            return recivedTurn && isMyTurnOld();
        }

        /// <summary>
        /// 1 or 2: our place in MachDate.ply_id.
        /// </summary>
        public static int getOurPlayerNumber()
        {
            return MachDate.ply_id.IndexOf(PlayerManager.PlayerIdentifier()) + 1;
        }
        #endregion

        #region Senders
        private static void Send(Game_Code code, params object[] data)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, code);
            for (int i = 0; i < data.Length; i++)
            {
                m.Add((byte)(i + 2), data[i]);
            }
            Connector.Sender((byte)OperationCodes.CC_GAME, m, true);
        }

        /// <summary>
        /// Coins pay for CT_GAME rooms and chips for CT_GAME1 rooms; a balance below the room's bet
        /// sends nothing and reports SGC_NO_MONEY.
        /// </summary>
        public static void FindGame(int room_id, COST_TYPE ct)
        {
            if ((ct == COST_TYPE.CT_GAME && PlayerManager.getCoins() >= RoomParser.room_date_dic[room_id].r_bet)
                || (ct == COST_TYPE.CT_GAME1 && PlayerManager.getChips() >= RoomParser.room_date_dic[room_id].r_bet1))
            {
                Send(Game_Code.G_TRY_SEARCH_GAME, room_id, (int)ct);
                roomID = room_id;
                findroomID = room_id;
                StatusGame = Game_Code.G_TRY_SEARCH_GAME;
                isVoite = false;
                isSerchingForGame = true;
            }
            else if (isGameFindStayReciver != null)
            {
                isGameFindStayReciver(STAY_GAME_CODE.SGC_NO_MONEY);
            }
        }

        public static void StopFindGame()
        {
            Send(Game_Code.G_STOP_SEARCH_GAME);
            StatusGame = Game_Code.G_STOP_SEARCH_GAME;
            isSerchingForGame = false;
        }

        public static void getRoomOnlineAll()
        {
            Send(Game_Code.G_ROOM_PLAYERS);
        }

        /// <summary>
        /// Sent once the found match has been shown: we are ready to start it.
        /// </summary>
        public static void readyForAGame()
        {
            Send(Game_Code.G_READY_GAME);
        }

        /// <summary>
        /// We are ready to throw in the turn the server gave us.
        /// </summary>
        public static void RedyToTurn()
        {
            Send(Game_Code.G_TURN_REDY);
        }

        /// <summary>
        /// The ball has left our hand.
        /// </summary>
        public static void MakeTurn()
        {
            Send(Game_Code.G_TURN_MAKE);
        }

        /// <summary>
        /// Our throw's result: the pins down, the foul, the pins standing and the ball (key 2, as
        /// mdl_Client_Through), the ball's path (key 3) and the ball and shoes used (key 4). It goes
        /// out when its replay upload ends, carrying the replay's address.
        /// </summary>
        public static void SendThrow(int score, mdl_Frame throwFrame, bool foul, int[] upKegs, int[] startUpKegs, byte[] replayData, List<int> otherPlayers, List<int> validTurn, uint replayid, List<Vector3> points)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_TURN_SEND);
            m.Add((byte)2, new mdl_Client_Through(score, foul, upKegs, string.Empty, validTurn[0]));
            m.Add((byte)3, string.Join("|", points.ConvertAll(Utils_FastToString.GetStrFromVector3).ToArray()));
            m.Add((byte)4, validTurn.ToArray());
            pendingThrows.Enqueue(m);
            Connector.rep_worker.UploadReplayToServerV2(PlayerManager.PlayerIdentifier(), validTurn[0], GameParams.GetSetting(SettingType.CHANGE_OIL), throwFrame, score, upKegs, startUpKegs, replayData, otherPlayers, replayid);
        }

        private static void ThrowReplayUploaded(string patch, List<int> sendTo)
        {
            if (pendingThrows.Count == 0)
                return;
            Dictionary<byte, object> m = pendingThrows.Dequeue();
            mdl_Client_Through through = (mdl_Client_Through)m[2];
            through.replayUrl = patch;
            m[2] = through.Serialize();
            Connector.Sender((byte)OperationCodes.CC_GAME, m, true);
        }

        /// <summary>
        /// A throw with no result or replay.
        /// </summary>
        public static void SendThrough()
        {
            Send(Game_Code.G_TURN_SEND, new mdl_Client_Through().Serialize(), string.Empty);
        }

        public static void SendTextMsg(string msg_text)
        {
            Send(Game_Code.G_CHAT_MSG, msg_text);
        }

        /// <summary>
        /// Sends 1 for yes and -1 for no, once per opened vote.
        /// </summary>
        public static void ReGameVoite(bool voite)
        {
            if (isVoite)
            {
                Send(Game_Code.G_VOITE, voite ? 1 : -1);
                isVoite = false;
            }
        }

        public static void rematchState(bool wantRematch)
        {
            Send(Game_Code.G_WANT_REMATCH, wantRematch);
        }

        public static void TryReconnectGame(bool isReconnect)
        {
            Send(Game_Code.G_TRY_RECONECT, isReconnect);
        }

        public static void TryExitGame()
        {
            Send(Game_Code.G_TRY_EXIT);
        }
        #endregion

        #region Replies
        /// <summary>
        /// SGC_STAY (or already staying) keeps us in the search; any other code ends it.
        /// </summary>
        public static void _Returned_StayPlayCode(STAY_GAME_CODE code)
        {
            isSerchingForGame = code == STAY_GAME_CODE.SGC_STAY || code == STAY_GAME_CODE.SGC_ALRADY_STAY;
            if (!isSerchingForGame)
                StatusGame = Game_Code.G_STOP_SEARCH_GAME;
            if (isGameFindStayReciver != null)
                isGameFindStayReciver(code);
        }

        /// <summary>
        /// The server could not take us out of the search: we are still searching.
        /// </summary>
        public static void _Returned_BlockCancel()
        {
            isSerchingForGame = true;
            StatusGame = Game_Code.G_TRY_SEARCH_GAME;
        }

        /// <summary>
        /// A match was found: its players and room. Subscribers get the room's frame count.
        /// </summary>
        public static void _Returned_PrepareToMatch(byte[] data, Game_Code code)
        {
            MachDate = FastSerialize.DeSerialize<mdl_Match_Player_Data>(data);
            roomID = MachDate.room_id;
            SetTurnNow(MachDate.curent_move_id);
            isGameFind = true;
            isSerchingForGame = false;
            IsGameStart = false;
            StatusGame = code;
            if (gameStatusReciver != null)
                gameStatusReciver(code);
            mdl_Room_Date room = RoomParser.room_date_dic[MachDate.room_id];
            if (isGameFindReciver != null)
                isGameFindReciver(IsChallengeGame ? room.r_challenge_frame_count : room.r_frame_count);
        }

        /// <summary>
        /// isFirst is not needed: the turn holder's id tells whose turn it is.
        /// </summary>
        public static void _EReturned_GameStart(int turn_id, bool isFirst)
        {
            IsGameStart = true;
            StatusGame = Game_Code.G_START_PLAY;
            if (isGameStartReciver != null)
                isGameStartReciver();
            SetTurnNow(turn_id);
            RaiseTurn();
        }

        public static void _EReturned_PrepareTimeRecive(int time, Game_Status status, int statr)
        {
            time_show = time;
            start = statr;
            if (gameTimeReciver != null)
                gameTimeReciver(time, status, statr);
        }

        /// <summary>
        /// A turn message: nt_id has the turn now; fp_id's frame number frame (frame_data, an
        /// mdl_Frame) changed and point_data (an mdl_Match_Player_Data_UPD) holds the new scores.
        /// </summary>
        public static void _EReturned_ReciveGameStats(int nt_id, string point_data, int frame, byte[] frame_data, int fp_id, TURN_STATUS_EV tse, bool end)
        {
            if (!string.IsNullOrEmpty(point_data))
                MachDate.UpdateUDP(FastSerialize.DeserializeFomStr<mdl_Match_Player_Data_UPD>(point_data));
            SetTurnNow(nt_id);
            mdl_Frame f = frame_data == null ? null : FastSerialize.DeSerialize<mdl_Frame>(frame_data);
            if (isTurnIn != null)
                isTurnIn(fp_id, frame, f, tse, end);
            RaiseTurn();
        }

        public static void _EReturned_EnteredTextMsg(string txt_msg, int p_id)
        {
            if (enteredNewMsg != null)
                enteredNewMsg(txt_msg, p_id);
        }

        /// <summary>
        /// data, when sent, is the final mdl_Match_Player_Data_UPD. The rematch vote opens.
        /// </summary>
        public static void _EReturned_EndGame(int win_id, bool draw, bool isFail, byte[] data)
        {
            if (data != null)
                MachDate.UpdateUDP(FastSerialize.DeSerialize<mdl_Match_Player_Data_UPD>(data));
            StatusGame = isFail ? Game_Code.G_END_PLAY_F : Game_Code.G_END_PLAY;
            recivedTurn = false;
            isVoite = true;
            if (isGameResult != null)
                isGameResult(draw ? GameResult.DRAW : (win_id == PlayerManager.PlayerIdentifier() ? GameResult.WIN : GameResult.LOOSE), isFail);
            if (endgame != null)
                endgame();
        }

        public static void _EReturned_EndSession()
        {
            EndMatch();
            StatusGame = Game_Code.G_END_SESSION;
            if (isSessionEnd != null)
                isSessionEnd();
        }

        public static void _EReturned_RoomOnlineAll(byte[] data)
        {
            if (playerCountInRooms != null)
                playerCountInRooms(FastSerialize.DeSerializeDict<int, int>(data));
        }

        /// <summary>
        /// A positive room id means a match we can rejoin (data is its mdl_Reconnect_Request).
        /// </summary>
        public static void _Returned_TryReconnect(int room_id, byte[] data)
        {
            if (room_id > 0)
            {
                if (isReconnectRequest != null)
                    isReconnectRequest(FastSerialize.DeSerialize<mdl_Reconnect_Request>(data));
            }
            else if (isReconnectFail != null)
            {
                isReconnectFail();
            }
        }

        public static void _Returned_RematchState(REMATCH_STATE state, int p_id)
        {
            if (rematchStarted != null)
                rematchStarted(state, p_id);
        }

        /// <summary>
        /// Another player's throw replay: its address is loaded and handed on by replayLoadedEvt
        /// (null when it cannot be loaded).
        /// </summary>
        public static void _EReturned_CurentReplayDataLoad(string patch, int fromId, bool isEndReplay, int lastBowl)
        {
            if (repPatchLoad != null)
                repPatchLoad(patch, fromId, isEndReplay, lastBowl);
            Connector.rep_worker.TryLoadReplay(patch);
        }

        private static void ReplayLoaded(byte[] replay)
        {
            if (replayLoadedEvt != null)
                replayLoadedEvt(replay);
        }

        public static void _Returned_PlayerDisconnectFromRoom(int p_id)
        {
            if (isPlayerDisconnectFromRoom != null)
                isPlayerDisconnectFromRoom(p_id);
        }

        public static void _Returned_PlayerReconnectToRoom(int p_id)
        {
            if (isPlayerReconnectToRoom != null)
                isPlayerReconnectToRoom(p_id);
        }

        /// <summary>
        /// The opponent has left for good: the match ends here.
        /// </summary>
        public static void _Returned_OpponentLeft(int p_id)
        {
            EndMatch();
            if (MachDate != null)
                MachDate.isMatchEnded = true;
            if (isOpponentLeft != null)
                isOpponentLeft(p_id);
        }

        /// <summary>
        /// The opponent's rematch vote.
        /// </summary>
        public static void SendOpponentVote(bool vote)
        {
            if (opponent_vote != null)
                opponent_vote(vote);
        }
        #endregion

        private static void SetTurnNow(int turn_id)
        {
            if (turn_id == -1)
                return;
            NowPlayerTurn = turn_id;
            recivedTurn = isMyTurnOld();
        }

        private static void RaiseTurn()
        {
            if (isMyTurnOld())
            {
                if (isMyTurnNow != null)
                    isMyTurnNow();
            }
            else if (notMyTurnNow != null)
            {
                notMyTurnNow();
            }
        }

        private static void EndMatch()
        {
            IsGameStart = false;
            isGameFind = false;
            recivedTurn = false;
        }
    }
}
