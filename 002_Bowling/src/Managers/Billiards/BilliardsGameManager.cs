/*
 * Keeps the client-side state of a billiards match and relays it to and from the server through
 * Connector.Sender. Outgoing calls build a Dictionary<byte, object> with a Game_Code under key 1
 * and arguments under later keys. Incoming server data reaches the _Returned, _EReturned and _R_
 * methods, which update the static state and raise the matching events for UI and table code. A
 * match moves from FindGame to _Returned_PrepareToMatch, which stores the match data, turn and
 * found flags, then to _EReturned_GameStart and finally _EReturned_EndGame, which unlocks one
 * ReGameVoite. All state is static, so a single match is tracked at a time.
 */
using Parser;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Models;
using Common;

namespace Managers.Billiards
{
    public static class BilliardsGameManager
    {
        #region PublicFieldEvents

        /// <summary>
        /// SetTurnNow raises this with true when the newly stored turn id is this player's id and
        /// with false for any other id; it is not raised when the turn id is -1.
        /// </summary>
        public static event Action<bool> turnChanged;
        public static event GameResulEventHandler isGameResult;
        public static event ActionEventHandler isSessionEnd;
        public static event ActionMsgEventHandler enteredNewMsg;
        public static event TimerShowerEventHandler gameTimeReciver;
        public static event GameStatusReciverEventHandler gameStatusReciver;
        /// <summary>
        /// Receives a STAY_GAME_CODE: FindGame raises it with SGC_NO_MONEY when the balance check
        /// fails, and _Returned_StayPlayCode forwards codes from the server through it.
        /// </summary>
        public static event Action<STAY_GAME_CODE> isGameFindStayReciver;
        public static event ActionEventHandler isGameFindNoMoneyReciver;
        public static event Action<int> isGameFindReciver;
        public static event ActionEventHandler isGameStartReciver;

        #endregion
        #region PublicSendEvents
        /// <summary>
        /// Events in this region are the receiving side of the Call methods below. Each is raised
        /// only by its matching _R_ method, and a Call method never raises its own event, so local
        /// handlers react to a table action only when it arrives through the _R_ path.
        /// </summary>
        public static event OnSendBoolMessage OnChangeAllBallsIsSleeping;
        public static event OnSendIntMessage OnSetCueBall;
        public static event OnSendIntFloatMessage OnPlayBallAudio;
        public static event OnSendVector3Message OnSelectCueBall;
        public static event OnSendVector3Message OnUnSelectCueBall;
        public static event OnSendVector3Message OnMoveCueBall;
        public static event OnSendIntVector3Vector3Vector3Message OnBallMove;
        public static event OnSendIntVector3Message OnBallSleeping;
        public static event OnSendVector3QuaternionMessage OnControlCue;
        public static event OnSendVector3Vector3Message OnShotCueBall;
        public static event OnSendIntIntMessage OnBallInPocket;
        public static event OnSendIntIntArrayMessage OnSendBalls;
        public static event OnSendIntIntArrayBooArrayMessage OnSendBallsInPocket;
        #endregion
        #region Encapsulate field: Status_Game
        /// <summary>
        /// Public and writable. The class sets it to G_TRY_SEARCH_GAME when a search is sent, to
        /// G_STOP_SEARCH_GAME when one is stopped, to the code passed into
        /// _Returned_PrepareToMatch, and to G_START_PLAY at game start.
        /// </summary>
        public static Game_Code Status_Game = Game_Code.G_STOP_SEARCH_GAME;
        #endregion

        #region Encapsulate field: isSerchingForGame
        /// <summary>
        /// Turns true after a search request is sent, and false again on StopFindGame or when
        /// _Returned_PrepareToMatch reports a match.
        /// </summary>
        private static bool _isSerchingForGame;
        public static bool IsSerchingForGame => _isSerchingForGame;
        #endregion

        #region Encapsulate field: isGameFind
        private static bool _isGameFind;
        public static bool IsGameFind => _isGameFind;

        #endregion

        #region Encapsulate field: isGameStart
        private static bool _isGameStart;
        public static bool IsGameStart => _isGameStart;

        #endregion

        #region Encapsulate field: isVoite
        private static bool _isVoite;
        /// <summary>
        /// _isVoite is set to true when a game ends, so ReGameVoite sends one vote after each end.
        /// </summary>
        public static bool IsVoite => _isVoite;
        #endregion
        /// <summary>
        /// Holds match data decoded from the bytes given to _Returned_PrepareToMatch. Each call
        /// replaces it, and it stays null until the first call.
        /// </summary>
        public static Models.mdl_Match_Player_Data mach_date;

        /// <summary>
        /// -1 means no turn has been set. SetTurnNow ignores -1, so once a real id is stored, a
        /// later -1 leaves the previous id in place.
        /// </summary>
        static int now_player_turn_id = -1;
        public static bool isMyTurn
        {
            get
            {
                // With turn id 7 and player id 7, the result is true only if the player is also
                // authorized; any id mismatch gives false.
                return (PlayerManager.isPlayerAuthorized && now_player_turn_id == PlayerManager.PlayerIdentifier());
            }
        }
        #region discription
        /// <summary>
        /// Most whot are understend
        /// </summary>
        /// <param name="room_id"></param>
        #endregion
        public static void FindGame(int room_id, COST_TYPE ct)
        {
            // The cost type picks which balance and price are compared: CT_GAME compares coins
            // with r_bet, and CT_GAME1 compares chips with r_bet1. For example, CT_GAME with 80
            // coins and r_bet 100 fails the first test, skips the second because the type differs,
            // and falls to the no-money branch. Any other cost type also ends there.
            if (ct == COST_TYPE.CT_GAME && PlayerManager.getCoins() >= RoomParser.room_date_dic[room_id].r_bet)
            {
                FindGameWorker(room_id, ct);
            }
            else if (ct == COST_TYPE.CT_GAME1 && PlayerManager.getChips() >= RoomParser.room_date_dic[room_id].r_bet1)
            {
                FindGameWorker(room_id, ct);
            }
            else if (isGameFindStayReciver != null)
            {
                isGameFindStayReciver(STAY_GAME_CODE.SGC_NO_MONEY);
            }
        }

        private static void FindGameWorker(int room_id, COST_TYPE ct)
        {
            // Message layout: key 1 holds the request code, key 2 the room id, and key 3 the cost
            // type cast to int.
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_TRY_SEARCH_GAME);
            m.Add((byte)2, room_id);
            m.Add((byte)3, (int)ct);
            Connector.Sender((byte)10, m, true);
            // The searching flag and status change right after the send, without waiting for any
            // reply; _Returned_PrepareToMatch clears the flag later.
            _isSerchingForGame = true;
            Status_Game = Game_Code.G_TRY_SEARCH_GAME;
        }

        #region discription
        /// <summary>
        /// Just stop Find
        /// </summary>
        #endregion
        public static void StopFindGame()
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_STOP_SEARCH_GAME);
            // The stop request is sent whether or not a search is running, and both local values
            // are reset unconditionally.
            Connector.Sender((byte)10, m, true);
            Status_Game = Game_Code.G_STOP_SEARCH_GAME;
            _isSerchingForGame = false;
        }


        public static void TryExitGame()
        {
        }

        public static void SendTextMsg(string msg_text)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_CHAT_MSG);
            // The chat text goes under key 2 as it is; incoming messages come back through
            // _EReturned_EnteredTextMsg along with a player id.
            m.Add((byte)2, msg_text);
            Connector.Sender((byte)10, m, true);
        }

        #region discription
        /// <summary>
        /// Next turn or may be prepare voite
        /// </summary>
        #endregion
        public static void EndTurn()
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            // Carries only the request code; no turn data is attached here, since TurnInfoSend
            // sends that separately.
            m.Add((byte)1, Game_Code.G_TURN_MAKE);
            Connector.Sender((byte)10, m, true);
        }

        #region discription
        /// <summary>
        /// if was prepared then Game will be craeted.
        /// </summary>
        #endregion
        public static void RedyToPlay()
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            // Like EndTurn, this sends just the request code and changes no local state.
            m.Add((byte)1, Game_Code.G_REDY_TO_GAME);
            Connector.Sender((byte)10, m, true);
        }

        #region discription
        /// <summary>
        /// If one of player find then it ends .
        /// </summary>
        /// <param name="voite"></param>
        #endregion
        public static void ReGameVoite(bool voite)
        {
            // Calls made before any game has ended, or after the vote was already sent, are
            // dropped silently and raise no event.
            if (_isVoite)
            {
                Dictionary<byte, object> m = new Dictionary<byte, object>();
                m.Add((byte)1, Game_Code.G_VOITE);
                // The choice is encoded as 1 for true and -1 for false under key 2.
                m.Add((byte)2, voite ? 1 : -1);
                Connector.Sender((byte)10, m, true);
                _isVoite = false;
            }
        }

        public static void TurnInfoSend(mdl_Billiards_Turn turn)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_TURN_SEND);
            // The turn model is sent as its own Serialize output under key 2, and this call passes
            // 26 as the first Sender argument.
            m.Add((byte)2, turn.Serialize());
            Connector.Sender((byte)26, m, true);
        }

        #region proxyRealization
        public static void _Returned_StayPlayCode(STAY_GAME_CODE code)
        {
            // Logs the code and forwards it unchanged to isGameFindStayReciver, the same event
            // FindGame uses for its no-money case.
            Debug.Log("Stay code " + code);
            if (isGameFindStayReciver != null) isGameFindStayReciver(code);
        }

        #region discription
        /// <summary>
        /// Just proxy
        /// </summary>
        /// <param name="txt_msg"></param>
        /// <param name="p_id"></param>
        #endregion
        public static void _EReturned_EnteredTextMsg(string txt_msg, int p_id)
        {
            if (enteredNewMsg != null)
            {
                enteredNewMsg(txt_msg, p_id);
            }
        }

        public static void _EReturned_EndGame(int win_id, bool draw, bool isFail)
        {
            // The flag is set before the event fires, so a result handler can call ReGameVoite
            // right away and the vote is still sent.
            _isVoite = true;
            // A draw takes precedence over the winner id. With draw false and win_id equal to this
            // player's id the result is WIN, any other id gives LOOSE, and draw true gives DRAW
            // whatever win_id is. isFail is passed through unchanged.
            if (isGameResult != null)
                isGameResult(draw ? GameResult.DRAW : (win_id == PlayerManager.PlayerIdentifier() ? GameResult.WIN : GameResult.LOOSE), isFail);
        }

        public static void _EReturned_EndSession()
        {
            // Only forwards the event; no manager state is reset when the session ends.
            if (isSessionEnd != null)
            {
                isSessionEnd();
            }
        }
        #endregion

        public static void _EReturned_ReciveGameStats(int nt_id, string point_data, int frame, byte[] frame_data, int fp_id, TURN_STATUS_EV tse)
        {

        }

        internal static void _EReturned_GameStart(int turn_id, bool is_tournament_game)
        {
            // Start handlers run while Status_Game still holds its previous value. The status and
            // turn are updated afterwards, and the turn update then raises turnChanged.
            if (isGameStartReciver != null)
            {
                isGameStartReciver();
            }
            Status_Game = Game_Code.G_START_PLAY;
            SetTurnNow(turn_id);
        }
        internal static void _EReturned_PrepareTimeRecive(int time, Game_Status status, int statr)
        {
            if (gameTimeReciver != null)
                gameTimeReciver(time, status, statr);
        }

        internal static void _Returned_PrepareToMatch(byte[] oponent, Game_Code code)
        {
            // Decodes the opponent bytes into match data, whose curent_move_id supplies the turn
            // id.
            Models.mdl_Match_Player_Data o = new Models.mdl_Match_Player_Data().BeckDeSerialize<Models.mdl_Match_Player_Data>(oponent) as Models.mdl_Match_Player_Data;
            mach_date = o;
            // The turn is set before the found flags and status are updated, so turnChanged
            // handlers still see IsGameFind and Status_Game as they were before this call.
            SetTurnNow(o.curent_move_id);
            Loger.Log("Game Find prepare to Game " + o.curent_move_id + " -- " + PlayerManager.PlayerIdentifier());

            _isGameFind = true;
            _isSerchingForGame = false;
            Status_Game = code;
            // Observers are notified in a fixed order: turnChanged first, then gameStatusReciver
            // with the server code, then isGameFindReciver, which always receives 0 here.
            if (gameStatusReciver != null)
                gameStatusReciver(code);

            if (Managers.Billiards.BilliardsGameManager.isGameFindReciver != null)
            {
                isGameFindReciver(0);
            }
        }
        internal static void SetTurnNow(int turn_id)
        {
            // A turn id of -1 is skipped entirely, so neither the stored id nor any event changes.
            if (turn_id != -1)
            {
                now_player_turn_id = turn_id;
                // isMyTurn reads the id that was just stored, so the event argument reflects the
                // new turn. For example, turn id 4 with player id 4 raises turnChanged(true),
                // while id 5 raises turnChanged(false). The event fires even when the id has not
                // changed.
                if (isMyTurn)
                {

                    if (turnChanged != null)
                        turnChanged(true);
                }
                else
                {
                    if (turnChanged != null)
                        turnChanged(false);
                }
            }
        }
        public static void CallChangeAllBallsIsSleeping(bool allIsSleeping)
        {
            // All table messages share this layout: key 1 is G_SEND_MOVE, key 2 is the
            // Billiards_MSG_CODE naming the action, and keys 3 upward hold the arguments in
            // parameter order.
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallChangeAllBallsIsSleeping);
            data.Add((byte)3, allIsSleeping);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallChangeAllBallsIsSleeping(bool allIsSleeping)
        {
            if (OnChangeAllBallsIsSleeping != null)
                OnChangeAllBallsIsSleeping(allIsSleeping);
        }


        public static void CallSetCueBall(int id)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallSetCueBall);
            // The ball id goes as a plain int, unlike positions, which are sent as strings.
            data.Add((byte)3, id);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallSetCueBall(int id)
        {
            if (OnSetCueBall != null)
                OnSetCueBall(id);
        }

        public static void CallPlayBallAudio(int id, float volume)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallPlayBallAudio);
            data.Add((byte)3, id);
            data.Add((byte)4, volume);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallPlayBallAudio(int id, float volume)
        {
            if (OnPlayBallAudio != null)
                OnPlayBallAudio(id, volume);
        }

        public static void CallSelectCueBall(Vector3 position)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallSelectCueBall);
            // Vectors are sent as strings built by Utils_FastToString, while the matching _R_
            // method already receives a Vector3, so the text is turned back into a vector before
            // that method is called.
            data.Add((byte)3, Utils_FastToString.GetStrFromVector3(position));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallSelectCueBall(Vector3 position)
        {
            if (OnSelectCueBall != null)
                OnSelectCueBall(position);
        }

        public static void CallUnSelectCueBall(Vector3 position)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallUnSelectCueBall);
            data.Add((byte)3, Utils_FastToString.GetStrFromVector3(position));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallUnSelectCueBall(Vector3 position)
        {
            if (OnUnSelectCueBall != null)
                OnUnSelectCueBall(position);
        }

        public static void CallMoveCueBall(Vector3 position)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallMoveCueBall);
            data.Add((byte)3, Utils_FastToString.GetStrFromVector3(position));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallMoveCueBall(Vector3 position)
        {
            if (OnMoveCueBall != null)
                OnMoveCueBall(position);
        }

        public static void CallBallMove(int id, Vector3 position, Vector3 velocity, Vector3 angularVelocity)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallBallMove);
            data.Add((byte)3, id);
            // The id goes as an int under key 3, followed by three vectors as separate strings
            // under keys 4, 5 and 6 in the order position, velocity, angular velocity; OnBallMove
            // hands them back in the same order.
            data.Add((byte)4, Utils_FastToString.GetStrFromVector3(position));
            data.Add((byte)5, Utils_FastToString.GetStrFromVector3(velocity));
            data.Add((byte)6, Utils_FastToString.GetStrFromVector3(angularVelocity));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallBallMove(int id, Vector3 position, Vector3 velocity, Vector3 angularVelocity)
        {
            if (OnBallMove != null)
                OnBallMove(id, position, velocity, angularVelocity);
        }

        public static void CallBallSleeping(int id, Vector3 position)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallBallSleeping);
            data.Add((byte)3, id);
            data.Add((byte)4, Utils_FastToString.GetStrFromVector3(position));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallBallSleeping(int id, Vector3 position)
        {
            if (OnBallSleeping != null)
                OnBallSleeping(id, position);
        }

        public static void CallControlCue(Vector3 position, Quaternion rotation)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallControlCue);
            data.Add((byte)3, Utils_FastToString.GetStrFromVector3(position));
            // The rotation is converted with the quaternion counterpart of the vector formatter
            // and stored under key 4.
            data.Add((byte)4, Utils_FastToString.GetStrFromQuaternion(rotation));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallControlCue(Vector3 position, Quaternion rotation)
        {
            if (OnControlCue != null)
                OnControlCue(position, rotation);
        }

        public static void CallShotCueBall(Vector3 position, Vector3 force)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallShotCueBall);
            data.Add((byte)3, Utils_FastToString.GetStrFromVector3(position));
            // Position goes under key 3 and force under key 4, and OnShotCueBall receives them in
            // that order.
            data.Add((byte)4, Utils_FastToString.GetStrFromVector3(force));
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallShotCueBall(Vector3 position, Vector3 force)
        {
            if (OnShotCueBall != null)
                OnShotCueBall(position, force);
        }

        public static void CallBallInPocket(int ballId, int pockedId)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallBallInPocket);
            data.Add((byte)3, ballId);
            data.Add((byte)4, pockedId);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallBallInPocket(int ballId, int pockedId)
        {
            if (OnBallInPocket != null)
                OnBallInPocket(ballId, pockedId);
        }
        public static void CallSendBalls(int profile, int[] ballsId)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallSendBalls);
            data.Add((byte)3, profile);
            // The array is added directly rather than converted to a string the way vectors are.
            data.Add((byte)4, ballsId);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallSendBalls(int profile, int[] ballsId)
        {
            if (OnSendBalls != null)
                OnSendBalls(profile, ballsId);
        }

        public static void CallSendBallsInPocket(int profile, int[] ballsId, bool[] ballsInPocket)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data.Add((byte)1, Game_Code.G_SEND_MOVE);
            data.Add((byte)2, Billiards_MSG_CODE.CallSendBallsInPocket);
            data.Add((byte)3, profile);
            data.Add((byte)4, ballsId);
            // The two arrays travel under separate keys 4 and 5, after the int profile under key
            // 3, and _R_CallSendBallsInPocket forwards them to handlers as received.
            data.Add((byte)5, ballsInPocket);
            Connector.Sender((byte)10, data, true);
        }

        internal static void _R_CallSendBallsInPocket(int profile, int[] ballsId, bool[] ballsInPocket)
        {
            if (OnSendBallsInPocket != null)
                OnSendBallsInPocket(profile, ballsId, ballsInPocket);
        }
    }
}
