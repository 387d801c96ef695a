/*
 * Tracks a billiards match on the client in the same static way as BilliardsGameManager, but keeps
 * its state in public writable fields and passes 26 as the first argument of every
 * Connector.Sender call. Outgoing methods pack a Game_Code under key 1 and arguments under later
 * keys. Incoming data reaches the _EReturned and _Returned methods, which either update the fields
 * or simply raise events. Turn changes carry an extra flag, and the table events for ball
 * selection, movement, cue control, shots and pocket triggers are only received here, never sent.
 */
using Parser;
using System;
using System.Collections.Generic;
using Utils;
using Models;
using UnityEngine;

namespace Managers.Billiards
{
    public static class b_BilliardsGameManager
    {
        #region Encapsulate field: Status_Game
        public static Game_Code Status_Game = Game_Code.G_STOP_SEARCH_GAME;
        #endregion

        #region Encapsulate field: isSerchingForGame
        /// <summary>
        /// Unlike the other manager, these flags are public writable fields, so any code can change
        /// them without going through the methods below.
        /// </summary>
        public static bool isSerchingForGame;

        #endregion

        #region Encapsulate field: isGameFind
        public static bool isGameFind;

        #endregion

        #region Encapsulate field: isGameStart
        public static bool isGameStart;

        #endregion

        #region Encapsulate field: isVoite
        /// <summary>
        /// ReGameVoite sends only while this is true and clears it afterwards. FindGame also clears
        /// it when a new search starts, so no vote from a previous game goes out once searching
        /// begins again.
        /// </summary>
        public static bool isVoite;

        public static Models.mdl_Match_Player_Data mach_date;

        /// <summary>
        /// Stays -1 until SetTurnNow stores a real id, since SetTurnNow never stores -1.
        /// </summary>
        static int now_player_turn_id = -1;

        /// <summary>
        /// The first bool says whether the new turn belongs to this player; the second is the cmw
        /// value given to SetTurnNow, which both callers here pass as false.
        /// </summary>
        public static event Action<bool, bool> turnChanged;
        public static event GameResulEventHandler isGameResult;
        public static event ActionEventHandler isSessionEnd;
        public static event ActionMsgEventHandler enteredNewMsg;
        public static event TimerShowerEventHandler gameTimeReciver;
        public static event GameStatusReciverEventHandler gameStatusReciver;
        /// <summary>
        /// Unlike in the other manager, this takes no code; FindGame raises it once the search
        /// request has been sent.
        /// </summary>
        public static event ActionEventHandler isGameFindStayReciver;
        public static event ActionEventHandler isGameFindNoMoneyReciver;
        public static event Action<int> isGameFindReciver;
        public static event ActionEventHandler isGameStartReciver;

        #endregion

        #region Encapsulate field: onSelectBall
        /// <summary>
        /// The table events from here down are raised only by the matching _Returned methods at the
        /// end of the class.
        /// </summary>
        public static event Action<Vector3> onSelectBall;
        #endregion

        #region Encapsulate field: onUnselectBall
        public static event Action onUnselectBall;
        #endregion

        #region Encapsulate field: setOnMoveBall
        public static event Action<Vector3> setOnMoveBall;
        #endregion

        #region Encapsulate field: setBallMoveRequest
        public static event Action<int> setBallMoveRequest;
        #endregion

        #region Encapsulate field: forceSetBallMove
        /// <summary>
        /// These use custom delegate types whose parameter lists match the arguments of the
        /// _Returned methods that raise them.
        /// </summary>
        public static event dForceSetBallMove forceSetBallMove;
        #endregion

        #region Encapsulate field: onPlayBallAudio
        public static event dOnPlayBallAudio onPlayBallAudio;
        #endregion

        #region Encapsulate field: setBallSleeping
        public static event dSetBallSleeping setBallSleeping;
        #endregion

        #region Encapsulate field: sendCueControl
        public static event dSendCueControl sendCueControl;

        #endregion

        #region Encapsulate field: onShotCue
        public static event Action onShotCue;
        #endregion

        #region Encapsulate field: shotBall
        public static event dShotBall shotBall;
        #endregion

        #region Encapsulate field: sendOnTriggerEnter
        public static event dSendOnTriggerEnter sendOnTriggerEnter;
        #endregion

        #region Encapsulate field: onChanghAllIsSleeping
        public static event Action onChanghAllIsSleeping;
        #endregion

        #region Encapsulate field: setMoveInTable
        public static event Action setMoveInTable;
        #endregion

        #region Encapsulate field: setErrorText
        public static event Action<string> setErrorText;

        public static event Action<string> showOtherMessage;
        #endregion

        /// <summary>
        /// Applies the same rule as BilliardsGameManager.isMyTurn, written as a method: the player
        /// must be authorized and the stored turn id must equal this player's id.
        /// </summary>
        public static bool isMyTurn()
        {
            if (PlayerManager.isPlayerAuthorized && now_player_turn_id == PlayerManager.PlayerIdentifier())
            {
                return true;
            }
            return false;
        }

        #region discription
        /// <summary>
        /// Most whot are understend
        /// </summary>
        /// <param name="room_id"></param>
        #endregion
        public static void FindGame(int room_id)
        {
            // Logs how many rooms are known before the requested room is looked up.
            Debug.Log(RoomParser.room_date_dic.Count);
            // Only coins are checked against r_bet, and there is no cost type here. With 150 coins
            // and r_bet 100 the search is sent; with 50 coins the no-money branch runs.
            if (PlayerManager.getCoins() >= RoomParser.room_date_dic[room_id].r_bet)
            {
                Dictionary<byte, object> m = new Dictionary<byte, object>();
                m.Add((byte)1, Game_Code.G_TRY_SEARCH_GAME);
                m.Add((byte)2, room_id);
                // Message layout: key 1 holds the request code and key 2 the room id, with no cost
                // type key.
                Connector.Sender((byte)26, m, true);
                Status_Game = Game_Code.G_TRY_SEARCH_GAME;
                isVoite = false;

                // The stay event fires before isSerchingForGame is set, so its handlers still see
                // the old value of that flag.
                if (isGameFindStayReciver != null)
                    isGameFindStayReciver();

                isSerchingForGame = true;
            }
            else
            {
                if (isGameFindNoMoneyReciver != null)
                {
                    isGameFindNoMoneyReciver();
                }
                // When the balance is short, nothing is sent and no field changes.
                Loger.Log("NO MONEY");
            }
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
            // The stop request is sent whether or not a search is running.
            Connector.Sender((byte)26, m, true);
            Status_Game = Game_Code.G_STOP_SEARCH_GAME;

            isSerchingForGame = false;
        }

        public static void TryExitGame()
        {
        }

        public static void SendTextMsg(string msg_text)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_CHAT_MSG);
            m.Add((byte)2, msg_text);
            Connector.Sender((byte)26, m, true);
        }

        #region discription
        /// <summary>
        /// Next turn or may be prepare voite
        /// </summary>
        #endregion
        public static void MakeTurn()
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            // Sends the same request as BilliardsGameManager.EndTurn, with 26 as the first Sender
            // argument.
            m.Add((byte)1, Game_Code.G_TURN_MAKE);
            Connector.Sender((byte)26, m, true);
        }

        public static void TurnInfoSend(mdl_Billiards_Turn turn)
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_TURN_SEND);
            m.Add((byte)2, turn.Serialize());
            Connector.Sender((byte)26, m, true);
        }

        #region discription
        /// <summary>
        /// if was prepared then Game will be craeted.
        /// </summary>
        #endregion
        public static void RedyToPlay()
        {
            Dictionary<byte, object> m = new Dictionary<byte, object>();
            m.Add((byte)1, Game_Code.G_REDY_TO_GAME);
            Connector.Sender((byte)26, m, true);
        }

        #region discription
        /// <summary>
        /// If one of player find then it ends .
        /// </summary>
        /// <param name="voite"></param>
        #endregion
        public static void ReGameVoite(bool voite)
        {
            // While isVoite is false, calls send nothing and raise no event.
            if (isVoite)
            {
                Dictionary<byte, object> m = new Dictionary<byte, object>();
                m.Add((byte)1, Game_Code.G_VOITE);
                m.Add((byte)2, voite ? 1 : -1);
                // Uses the same encoding as the other manager: 1 for yes and -1 for no, with at
                // most one vote each time isVoite is true.
                Connector.Sender((byte)26, m, true);
                isVoite = false;
            }
        }

        public static void SendRPCToNetworkView(Billiards_MSG_CODE code, params object[] args)
        {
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

        #region discription
        /// <summary>
        /// Just proxy
        /// </summary>
        /// <param name="win_id"></param>
        /// <param name="draw"></param>
        /// <param name="isFail"></param>
        #endregion
        public static void _EReturned_EndGame(int win_id, bool draw, bool isFail)
        {
            if (isGameResult != null)
            {
                // A draw is reported as a draw; otherwise anything other than this player's id
                // counts as a loss. The isFail argument is not passed on, and the second argument
                // is always false.
                if (draw)
                    isGameResult(GameResult.DRAW, false);
                else if (win_id != PlayerManager.PlayerIdentifier())
                    isGameResult(GameResult.LOOSE, false);
                else
                    isGameResult(GameResult.WIN, false);
            }
        }

        #region discription
        /// <summary>
        /// Just proxy
        /// </summary>
        #endregion
        public static void _EReturned_EndSession()
        {
            if (isSessionEnd != null)
            {
                // Only forwards the event; no fields are reset.
                isSessionEnd();
            }
        }

        public static void _EReturned_ReciveGameStats(int nt_id, string point_data, int frame, byte[] frame_data, int fp_id, TURN_STATUS_EV tse)
        {

        }

        internal static void _EReturned_GameStart(int turn_id)
        {
            if (isGameStartReciver != null)
            {
                isGameStartReciver();
            }
            // Unlike in the other manager, Status_Game is not changed at game start; the turn is
            // set with cmw false after the start event fires.
            SetTurnNow(turn_id, false);
        }

        internal static void _EReturned_PrepareTimeRecive(int time, Game_Status status, int statr)
        {
            if (gameTimeReciver != null)
                gameTimeReciver(time, status, statr);
        }

        internal static void _Returned_PrepareToMatch(byte[] oponent, Game_Code code)
        {
            // Decodes the opponent bytes the same way the other manager does and keeps the result
            // in mach_date, replacing any earlier match data.
            Models.mdl_Match_Player_Data o = new Models.mdl_Match_Player_Data().BeckDeSerialize<Models.mdl_Match_Player_Data>(oponent) as Models.mdl_Match_Player_Data;
            mach_date = o;
            // The turn is set before isGameFind and the status are updated, so turnChanged
            // handlers see the old values. gameStatusReciver and then isGameFindReciver(0) follow,
            // in that order.
            SetTurnNow(o.curent_move_id, false);

            Loger.Log("Game Find prepare to Game " + o.curent_move_id + " -- " + PlayerManager.PlayerIdentifier());
            isGameFind = true;
            isSerchingForGame = false;
            Status_Game = code;

            if (gameStatusReciver != null)
                gameStatusReciver(code);

            if (Managers.Billiards.b_BilliardsGameManager.isGameFindReciver != null)
            {
                isGameFindReciver(0);
            }
        }
        internal static void SetTurnNow(int turn_id, bool cmw)
        {
            if (turn_id != -1)
            {
                // A turn id of -1 leaves both the stored id and the events untouched. Any other id
                // is stored even if it is unchanged, and turnChanged fires with the ownership test
                // and cmw; for example, id 3 with player id 3 gives (true, cmw).
                now_player_turn_id = turn_id;
                if (isMyTurn())
                {

                    if (turnChanged != null)
                        turnChanged(true, cmw);
                }
                else
                {
                    if (turnChanged != null)
                        turnChanged(false, cmw);
                }
            }
        }

        /// <summary>
        /// From here down, each _Returned method only forwards: it raises its event with the
        /// arguments unchanged, or does nothing when no handler is attached.
        /// </summary>
        internal static void _Returned_OnSelectBall(UnityEngine.Vector3 position)
        {
            if (onSelectBall != null)
            {
                onSelectBall(position);
            }
        }

        internal static void _Returned_OnUnselectBall()
        {
            if (onUnselectBall != null)
            {
                onUnselectBall();
            }
        }

        internal static void _Returned_SetOnMoveBall(UnityEngine.Vector3 positin)
        {
            if (setOnMoveBall != null)
            {
                setOnMoveBall(positin);
            }
        }

        internal static void _Returned_SetBallMoveRequest(int id)
        {
            if (setBallMoveRequest != null)
            {
                setBallMoveRequest(id);
            }
        }

        internal static void _Returned_ForceSetBallMove(int id, UnityEngine.Vector3 positin, UnityEngine.Vector3 velocity, UnityEngine.Vector3 angularVelocity)
        {
            if (forceSetBallMove != null)
            {
                forceSetBallMove(id, positin, velocity, angularVelocity);
            }
        }

        internal static void _Returned_OnPlayBallAudio(int id, float audioVolume)
        {
            if (onPlayBallAudio != null)
            {
                onPlayBallAudio(id, audioVolume);
            }
        }

        internal static void _Returned_SetBallSleeping(int id, UnityEngine.Vector3 positin)
        {
            if (setBallSleeping != null)
            {
                setBallSleeping(id, positin);
            }
        }

        /// <summary>
        /// The five cue values are forwarded in declaration order: rotation, position,
        /// displacement, vertical rotation, then the force value.
        /// </summary>
        internal static void _Returned_SendCueControl(
            UnityEngine.Quaternion localRotation,
            UnityEngine.Vector3 localPosition,
            UnityEngine.Vector3 rotationDisplacement,
            float localVerticalRotation,
            float splineForceValue)
        {
            if (sendCueControl != null)
            {
                sendCueControl(localRotation, localPosition, rotationDisplacement, localVerticalRotation, splineForceValue);
            }
        }

        internal static void _Returned_OnShotCue()
        {
            if (onShotCue != null)
            {
                onShotCue();
            }
        }

        /// <summary>
        /// The four velocity vectors are passed on in the order received.
        /// </summary>
        internal static void _Returned_ShotBall(UnityEngine.Vector3 ballShotVelocity, UnityEngine.Vector3 hitBallVelocity, UnityEngine.Vector3 secondVelocity, UnityEngine.Vector3 ballShotAngularVelocity)
        {
            if (shotBall != null)
            {
                shotBall(ballShotVelocity, hitBallVelocity, secondVelocity, ballShotAngularVelocity);
            }
        }

        /// <summary>
        /// Forwards the ball id, the volume, currentLungth and holleId in that order.
        /// </summary>
        internal static void _Returned_SendOnTriggerEnter(int ballId, float audioVolume, float currentLungth, int holleId)
        {
            if (sendOnTriggerEnter != null)
            {
                sendOnTriggerEnter(ballId, audioVolume, currentLungth, holleId);
            }
        }

        internal static void _Returned_OnChanghAllIsSleeping()
        {
            if (onChanghAllIsSleeping != null)
            {
                onChanghAllIsSleeping();
            }
        }

        internal static void _Returned_SetMoveInTable()
        {
            if (setMoveInTable != null)
            {
                setMoveInTable();
            }
        }

        /// <summary>
        /// Forwards the string unchanged; _Returned_ShowOtherMessage below does the same on its own
        /// event.
        /// </summary>
        internal static void _Returned_SetErrorText(string msg)
        {
            if (setErrorText != null)
            {
                setErrorText(msg);
            }
        }

        internal static void _Returned_ShowOtherMessage(string msg)
        {
            if (showOtherMessage != null)
            {
                showOtherMessage(msg);
            }
        }
    }
}
