/*
 * Routes each reply and pushed event from the Photon client to the manager that handles that
 * feature. SetGameOperationManager stores one game-specific handler in a static field.
 * SwitchOperations and SwitchEvent both hand the GAMES code to that handler, so
 * SetGameOperationManager must run before any GAMES reply or event arrives. SwitchOperations first
 * drops any reply whose return code is not Ok, then branches on the operation code. Most branches
 * read key 1 of the parameter dictionary as a selector and unbox the other numbered keys into
 * typed arguments for a static manager call. SwitchEvent does the same for events the server sends
 * on its own.
 */
using ExitGames.Client.Photon;
using Common;
using Firebase.Analytics;
using Managers;
using Parser;
using Receiver;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Utils;
namespace Managers
{
    /// <summary>
    /// Every member is static, so the class keeps no per-instance state, and the chosen game
    /// handler is shared by every caller.
    /// </summary>
    public class OperationManager
    {
        /// <summary>
        /// Written only by SetGameOperationManager and read by the GAMES branches of both switch
        /// methods. It stays null until the first SetGameOperationManager call, so a GAMES reply or
        /// event before that call throws NullReferenceException.
        /// </summary>
        private static IGameOperationManager _gameOperationManager;
        /// <summary>
        /// Picks the game handler from the game type. GT_Bowling, GT_CandlePin, GT_DuckPin and any
        /// unlisted value all get a new BowlingGameOperationManager. Only GT_Billiards gets a
        /// BilliardsGameOperationManager. Each call builds a fresh instance and overwrites the
        /// field, so the previous handler is no longer reachable from here.
        /// </summary>
        public static void SetGameOperationManager(GAME_TYPE gameType)
        {
            switch (gameType)
            {
                case GAME_TYPE.GT_Bowling:
                    _gameOperationManager = new BowlingGameOperationManager();
                    break;
                case GAME_TYPE.GT_CandlePin:
                    _gameOperationManager = new BowlingGameOperationManager();
                    break;
                case GAME_TYPE.GT_DuckPin:
                    _gameOperationManager = new BowlingGameOperationManager();
                    break;
                case GAME_TYPE.GT_Billiards:
                    _gameOperationManager = new BilliardsGameOperationManager();
                    break;
                default:
                    // The default branch means an unknown game type still installs a handler, and
                    // the field is never left null after this method runs.
                    _gameOperationManager = new BowlingGameOperationManager();
                    break;
            }
        }

        #region SWITCHS
        /// <summary>
        /// Entry point for replies to requests the client sent. Every branch casts Parameters to
        /// Dictionary&lt;byte, object&gt; and indexes numbered keys. A missing key throws
        /// KeyNotFoundException, and unboxing a value stored as an incompatible type throws
        /// InvalidCastException. So the server's key layout for each code is a precondition of this
        /// method. Only the presence of key 1 is checked, and only in most branches.
        /// </summary>
        public static void SwitchOperations(OperationResponse operationResponse)
        {
            // Any reply whose return code is not Ok stops here. No branch below runs, so no
            // feature manager is told of the failed request, and every branch below can assume the
            // request succeeded. ErrorCode.Ok is cast to short to match the type of ReturnCode.
            if (operationResponse.ReturnCode != (short)ErrorCode.Ok)
            {
                // Logs the operation code, the return code and the server's debug message. This
                // log line is the only trace a failed request leaves on the client.
                Debug.LogErrorFormat("Server OpRequest '{0}' return code '{1}' with stats '{2}'", operationResponse.OperationCode, operationResponse.ReturnCode, operationResponse.DebugMessage);
                return;
            }
            // OperationCode is a byte, so each SERIAL_NUMBERS member is cast down to byte for the
            // case labels. Two labels further down, 255 and 250, are written as plain numbers
            // instead.
            switch (operationResponse.OperationCode)
            {
                //------------------------------------------------------------------
                //----TEST URSER
                //------------------------------------------------------------------  
                case (byte)SERIAL_NUMBERS.GET_USERS:
                    // A diagnostic dump that writes every key and value through Loger and calls no
                    // manager. A null value in the dictionary would throw at ToString.
                    foreach (KeyValuePair<byte, object> p in (Dictionary<byte, object>)operationResponse.Parameters)
                    {
                        Loger.Log("KEY=" + p.Key + " VAL=" + p.Value.ToString());
                    }
                    break;
                //------------------------------------------------------------------
                //----LOGIN
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_LOGIN:
                    // Key 1 holds a TRANS_ERROR_TYPE boxed as int. Key 2 is read only when it
                    // equals NO_ERROR, and it holds the login payload bytes. Any other value is
                    // passed on as the failure code.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)TRANS_ERROR_TYPE.NO_ERROR)
                        {
                            // When key 1 is absent, neither the success nor the failure callback
                            // runs, and the login flow gets no answer from this reply.
                            PlayerManager._Returned_LoginSuccessfully((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else
                        {
                            // The same key 1 value that failed the NO_ERROR check is unboxed again
                            // and passed on unchanged. For example, a key 1 value of 3 reaches
                            // _Returned_LoginUnsuccessfully as 3.
                            PlayerManager._Returned_LoginUnsuccessfully((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                        }
                    break;
                //------------------------------------------------------------------
                //----REGISTRATION
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_REGISTR:
                    // Same layout as login: key 1 is the error code, and key 2 holds the payload
                    // bytes only on NO_ERROR.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)TRANS_ERROR_TYPE.NO_ERROR)
                        {
                            // Key 1 has already been checked to be NO_ERROR here. The registration
                            // payload must be a byte[] in key 2, or the cast throws.
                            PlayerManager._Returned_RegistrSuccessfully((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else
                        {
                            // As with login, the failure code is the raw int from key 1, and key 2
                            // is not read on this path.
                            PlayerManager._Returned_RegistrUnsuccessfully((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                        }
                    break;
                //------------------------------------------------------------------
                //----CONFIG
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.CONFIG:
                    // Key 1 holds a CONF_WORK selector. Four values are handled, and any other
                    // value passes through with no call and no log. Each branch unboxes key 1
                    // again rather than keeping it in a local.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        // For CW_GAME_TYPE, key 2 is a bool saying whether the client's API is
                        // accepted. True goes to ConfigManager. False hands the reason to
                        // Connector.
                        if ((CONF_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == CONF_WORK.CW_GAME_TYPE)
                        {
                            if ((bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2])
                            {
                                ConfigManager._Returned_API_OK();
                            }
                            else
                            {
                                // Key 3 is read only on the false path, so an accepting reply does
                                // not need to carry it. It must be unboxable as API_faild.
                                Connector._Returned_NoValidAPIVersion((API_faild)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                            }
                        }
                        else if ((int)(CONF_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)(CONF_WORK.CW_GET_CF))
                        {
                            // CW_GET_CF passes four values in key order 2 to 5: a PARSER_WORK, an
                            // int, a byte[] and a bool. The int comparison on the selector line
                            // gives the same result as the enum comparisons used by the other
                            // branches.
                            ConfigManager._Returned_Config((PARSER_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4], (bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]);
                        }
                        else if ((CONF_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == CONF_WORK.CW_GET_URL)
                        {
                            // CW_GET_URL reads keys 2 and 3 through ToString, so any boxed type is
                            // accepted as text. A null in either key throws
                            // NullReferenceException.
                            ConfigManager._Returned_URL_Date(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString(), ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString());
                        }
                        else if ((CONF_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == CONF_WORK.CW_GAME_COEF)
                        {
                            // CW_GAME_COEF passes the text form of key 2 as the server
                            // coefficients. Like the URL branch, it converts with ToString rather
                            // than casting.
                            ConfigManager._Returned_Server_Coefs(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString());
                        }
                    }

                    break;
                //------------------------------------------------------------------
                //----PLAYERS
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_SAVE:
                    // Key 1 is both the presence check and the payload. The byte[] in key 1 is
                    // handed on as the updated key-value store.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_UpdateKeyValueStore((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                    break;
                case (byte)SERIAL_NUMBERS.PLAYERS:
                    // Same error-code layout as login: key 2 is read only on NO_ERROR.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)TRANS_ERROR_TYPE.NO_ERROR)
                        {
                            // The payload bytes in key 2 are passed through unparsed, and
                            // PlayerManager is left to decode them.
                            PlayerManager._Returned_LoadOtherPlayerDataSuccessfully((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else
                        {
                            PlayerManager._Returned_LoadOtherPlayerDataUnsuccessfully((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                        }
                    break;
                //------------------------------------------------------------------
                //----CHENGE LOCATION
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_CH_LOC:
                    // Only key 1 is checked, but key 2 is read too, so a reply with key 1 and no
                    // key 2 throws KeyNotFoundException. Both values go through ToString, so a
                    // number stored in either key arrives as its text.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_ChengLocation(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1].ToString(), ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString());
                    break;
                case (byte)SERIAL_NUMBERS.PLAYER_CH_NAME:
                    // A single text value from key 1 is passed on. This reply carries no error
                    // code, so PlayerManager gets no separate failure call.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_ChengName(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1].ToString());
                    break;

                case (byte)SERIAL_NUMBERS.PLAYER_TUTORIAL_FLAG:

                    // Key 1 is unboxed as int. A flag the server boxed as byte, short or bool
                    // would throw InvalidCastException here rather than be converted.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_UpdateTutorialFlag((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                    break;

                case (byte)SERIAL_NUMBERS.PLAYER_DEBUG_FLAG:

                    // Same shape as the tutorial flag: one boxed int in key 1, passed on
                    // unchanged.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_UpdateDebugFlag((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                    break;

                case (byte)SERIAL_NUMBERS.PLAYER_BOT_TAG:

                    // Same shape again: the bots flag is the boxed int in key 1.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_UpdateBotsOnFlag((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                    break;
                //------------------------------------------------------------------
                //----FRIENDS
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.FRIENDS:
                    // Key 1 is a FriendsWorkType, and each else-if recasts it. Payload width
                    // varies by action, from nothing for LEAVE_TUR to six values for INV_TO_GAME.
                    // A selector not listed falls through with no call. Most branches route to
                    // FriendsManager, and the hash update at the end goes to PlayerManager.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.GET_MY_FRIENDS)
                        {
                            // GET_MY_FRIENDS hands the byte[] in key 2 to FriendsManager
                            // undecoded.
                            FriendsManager._Returned_LoadFriendList((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.ADD_TO_FRIENDS_FROM)
                        {
                            // ADD_TO_FRIENDS_FROM and ADD_TO_FRIENDS_TO, on the next branch, share
                            // one layout: a byte[] in key 2. They differ only in the callback.
                            FriendsManager._Returned_ReciveRequestFromMe((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.ADD_TO_FRIENDS_TO)
                        {
                            FriendsManager._Returned_ReciveRequestToMe((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.INV_TO_GAME)
                        {
                            // INV_TO_GAME reads six values in key order 2 to 7. Keys 2, 4, 5 and 7
                            // are unboxed as int, and keys 3 and 6 are turned to text with
                            // ToString.
                            FriendsManager._Returned_AddNewGamesInvite((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString(), (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6].ToString(), (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.CANCEL_INV_TO_GAME)
                        {
                            // CANCEL_INV_TO_GAME reads four values from keys 2 to 5, alternating
                            // int and text: int, text, int, text.
                            FriendsManager._Returned_CancelGameInvite((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString(), (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5].ToString());
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.GET_INV_TO_GAME)
                        {
                            FriendsManager._Returned_LoadInviteGamesList((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.SET_INV_TO_GAME)
                        {
                            // SET_INV_TO_GAME reads two ints, a text value, a FriendsInviteCodes
                            // and a final int, in key order 2 to 6.
                            FriendsManager._Returned_AddNewAnswerInvite((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString(), (FriendsInviteCodes)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.INV_TO_TUR)
                        {
                            // INV_TO_TUR reads an int from key 2 and the text of key 3.
                            FriendsManager._Returned_NewInviteToTurRedy((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString());
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.GET_INV_TUR)
                        {
                            FriendsManager._Returned_LoadInviteTurList((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.SET_INV_TUR)
                        {
                            // SET_INV_TUR reads two ints from keys 2 and 3 and the text of key 4.
                            FriendsManager._Returned_AddNewAnswerTurInvite((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString());
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.TUR_ROOM_COUNT)
                        {
                            // TUR_ROOM_COUNT, START_SERCH and START_TUR each pass only the boxed
                            // int in key 2, each to its own callback.
                            FriendsManager._Returned_TurCountPly((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.START_SERCH)
                        {
                            FriendsManager._Returned_TurSearchStart((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.START_TUR)
                        {
                            FriendsManager._Returned_TurSTARTPlay((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.LEAVE_TUR)
                        {
                            // LEAVE_TUR has no payload, and the selector in key 1 alone triggers
                            // the call.
                            FriendsManager._Returned_LeaveTur();
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.SEND_STATUS)
                        {
                            // SEND_STATUS reads an int from key 2 and a PlayerStatus from key 3.
                            // OTHER_P's GET_PLAYER_STATUS further down uses the same layout but
                            // routes to PlayerReceiver.
                            FriendsManager._Returned_FriendStatusChangResiver((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (PlayerStatus)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        else if ((FriendsWorkType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == FriendsWorkType.UPDATE_MD5_FRIENDS_HASH)
                        {
                            // UPDATE_MD5_FRIENDS_HASH goes to PlayerManager, not FriendsManager.
                            // The text of key 2 is passed as the new hash value.
                            Managers.PlayerManager._Returned_UpdateMD5FriendHash(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString());
                        }
                    break;
                //------------------------------------------------------------------
                //----GAMES
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.GAMES:
                    // Every game reply is forwarded whole to the handler chosen by
                    // SetGameOperationManager, with no key check here. The branch logic inside
                    // that handler is its own.
                    _gameOperationManager.SwitchGameOperations(operationResponse);
                    break;
                //------------------------------------------------------------------
                //----ACHIVEMENT
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.ACHIVEMENT:
                    // The presence check is on key 1, but the selector is read from key 2. A reply
                    // with key 1 and no key 2 therefore throws KeyNotFoundException. Values of
                    // ACHIVEMENT_SEND_DATA other than the two listed are ignored.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((ACHIVEMENT_SEND_DATA)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2] == ACHIVEMENT_SEND_DATA.ASD_GET_ALL)
                        {
                            // For ASD_GET_ALL, key 1 holds the full achievement data as a byte[].
                            AchivementManager._Returned_SetAchivements((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                        }
                        else if ((ACHIVEMENT_SEND_DATA)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2] == ACHIVEMENT_SEND_DATA.ASD_SET_CLIENT)
                        {
                            // For ASD_SET_CLIENT, the same key 1 holds a bool instead. The type of
                            // key 1 therefore depends on the value in key 2.
                            AchivementManager._Returned_SetAchivementsClient((bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);

                        }
                    break;
                //------------------------------------------------------------------
                //----RATING
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.RATING:
                    // Key 1 picks between two layouts that put the rating type and the bytes in
                    // different keys. Any other RATING_GET value is ignored.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((RATING_GET)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == RATING_GET.TG_TOP_TYPE)
                        {
                            // TG_TOP_TYPE passes key 2 as the Leaderboard, key 4 as the
                            // RATING_TYPE and key 3 as the bytes. The arguments are not in key
                            // order.
                            LeadeboardManager._Returned_Leaderboard((Leaderboard)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (RATING_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4], (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        else if ((RATING_GET)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == RATING_GET.TG_TOP_PLY)
                        {
                            // TG_TOP_PLY swaps positions relative to TG_TOP_TYPE: the RATING_TYPE
                            // is in key 3 and the bytes in key 2.
                            LeadeboardManager._Returned_TopLeaderboard((RATING_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    break;
                //------------------------------------------------------------------
                //----BALANCE
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.BALANCE_WORK:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        // Key 1 is a PlayerBalance, keys 2 and 4 must be boxed floats, and key 3
                        // must be a boxed int. A double in key 2 or 4 would not unbox as float.
                        PlayerManager._Returned_BalanceWork((PlayerBalance)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                       (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                       (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                       (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                    }
                    break;
                //------------------------------------------------------------------
                //----METHOD_AUTHENTICATION
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.METHOD_AUTHENTICATION:
                    // Key 1 is an sAuthenticationMethod. A_GET_ALL reports three byte values. Any
                    // other method reports a result, with or without the optional keys 4 and 5.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((sAuthenticationMethod)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == sAuthenticationMethod.A_GET_ALL)
                        {
                            // Keys 2 to 4 are unboxed as byte. The server must send them as byte,
                            // since a boxed int would throw InvalidCastException.
                            PlayerReceiver._Returned_AllEnableAuthenticationMethod((byte)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (byte)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        else
                        {
                            // Without key 4, the call gets -1 and string.Empty in place of the int
                            // and text that keys 4 and 5 would supply. For example, a reply
                            // carrying only keys 1 to 3 reaches the manager as (method, key 2, key
                            // 3, -1, empty).
                            if (!((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)4))
                            {
                                PlayerManager._Returned_AuthenticationMethodReturner((sAuthenticationMethod)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                              (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                              (sAuthenticationType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                              -1, string.Empty);
                            }
                            else
                            {
                                // This path runs only when key 4 exists. Key 5 is then required as
                                // well and is turned to text.
                                if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)4))
                                {
                                    PlayerManager._Returned_AuthenticationMethodReturner((sAuthenticationMethod)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                  (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                  (sAuthenticationType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                      ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5].ToString());
                                }
                            }
                        }
                    }
                    break;
                //------------------------------------------------------------------
                //----ROOM STAT
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.ROOM_STAT:
                    // Only the presence of key 2 decides the route; its value is never read. With
                    // key 2, key 1 is cast to byte[] for PlayerManager. Without it, key 1 is
                    // turned to text for RoomParser.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)2))
                        {
                            PlayerManager._Returned_RoomStat((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                        }
                        else
                        {
                            global::Parser.RoomParser._Returned_AddRoomStat(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1].ToString());
                        }
                    }
                    break;
                //------------------------------------------------------------------
                //----SPLIT STATISTIC
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.SPLIT_STATISTIC:
                    // Key 2 arrives compressed and is expanded to a string by StringCompressor
                    // before the call. Key 1, an int, and key 3, a byte[], are passed as received.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        PlayerManager._Returned_SplitStatistic((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                            StringCompressor.DecompressString((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]),
                            (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                    }
                    break;
                //------------------------------------------------------------------
                //----TURNAMENTS
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.TURNAMENT:
                    // Key 1 is a Tur_Code. Eight codes are handled, and any other code falls
                    // through with no call.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_GET_STAT)
                        {
                            // T_GET_STAT writes the two byte arrays from keys 2 and 3 straight
                            // into STurnamentManager.StStat through AddDate, not through a
                            // _Returned_ callback.
                            STurnamentManager.StStat.AddDate((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_CAN_RECONNECT)
                        {
                            // T_CAN_RECONNECT, T_TRY_SEARCH_TUR and T_PLY_IN_ROOM each pass only
                            // the int in key 2. T_TRY_RECONNECT instead passes a byte[] from key
                            // 2.
                            STurnamentManager._Returned_TurnamentCanReconnect((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_TRY_RECONNECT)
                        {
                            STurnamentManager._Returned_TurnamentReconnect((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_TRY_SEARCH_TUR)
                        {
                            STurnamentManager._Returned_StartFindTur((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_STOP_SEARCH_TUR)
                        {
                            // T_STOP_SEARCH_TUR and T_EXIT carry no payload beyond the selector.
                            STurnamentManager._Returned_StopFindTur();
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_EXIT)
                        {
                            STurnamentManager._Returned_ExitTurnament();
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_PLY_IN_ROOM)
                        {
                            STurnamentManager._Returned_PlayerInFindedRoomChenged((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((Tur_Code)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == Tur_Code.T_STAY_PLAY_CODE)
                        {
                            // T_STAY_PLAY_CODE unboxes key 2 directly as STAY_GAME_CODE.
                            STurnamentManager._Returned_StayPlayCode((STAY_GAME_CODE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    }
                    break;
                //------------------------------------------------------------------
                //----INVENTAR
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.INVENTAR:
                    // Key 1 is an ITEM_WORK value, and each branch reads its own payload layout
                    // starting at key 2. Unlisted values are ignored.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_GET)
                        {
                            // IW_GET passes an ITEM_GET_TYPE from key 2 and two byte arrays from
                            // keys 3 and 4, in that order.
                            ItemManager._Returned_Inventar(
                           (ITEM_GET_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_WEAR_ITEM)
                        {
                            // The text of key 2 and the int in key 3 are handed on first. The
                            // optional style update below runs only after the wear callback
                            // returns.
                            ItemManager._Returned_ItemWear(
                                ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString(),
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                            // A wear reply may also carry a style update in keys 4 to 12. The
                            // presence of key 4 alone decides whether keys 5 to 12 are read.
                            // Values go through ToString and then Parse, or a conversion for
                            // floats, so any boxed type whose text parses is accepted. Floats use
                            // the invariant culture, so a dot is the decimal mark on every device.
                            if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)4))
                                ItemManager._Returned_UpdateStyle(
                                int.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString()),
                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5], CultureInfo.InvariantCulture),
                                    System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6], CultureInfo.InvariantCulture),
                                    System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7], CultureInfo.InvariantCulture),
                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)8], CultureInfo.InvariantCulture),
                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)9], CultureInfo.InvariantCulture),
                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)10], CultureInfo.InvariantCulture),
                                int.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)11].ToString()),
                                bool.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)12].ToString()));
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_WEAR_ITEM_CUSTOM)
                        {
                            // IW_WEAR_ITEM_CUSTOM reads three boxed ints from keys 2 to 4.
                            ItemManager._Returned_CustomItemWear(
                                    (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                    (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                    (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_MSG)
                        {
                            // IW_MSG passes the buy type, an int, a TRANS_ERROR_TYPE and another
                            // int from keys 2 to 5. PLAYER_BUY_ITEMS_ERROR further down makes the
                            // same call with the same layout.
                            ItemManager._Returned_Msg(
                                      (Buy_Item_Type)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                      (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                      (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                      (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_SERVICES_MSG)
                        {
                            // IW_SERVICES_MSG reads a Buy_Item_Type, a ServiceType and a
                            // TRANS_ERROR_TYPE from keys 2 to 4.
                            ItemManager._Returned_ServicesMsg(
                                      (Buy_Item_Type)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                      (ServiceType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                      (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_ONE_ITEM)
                        {
                            // IW_ONE_ITEM passes a byte[] from key 2, a SHOP_ITEM_TYPE from key 3
                            // and an ItemActionType from key 4.
                            ItemManager._Returned_OneItemWork(
                                      (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                      (SHOP_ITEM_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                      (ItemActionType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_STYLE)
                        {
                            // The IW_STYLE selector calls _Returned_ReleaseAction, with the
                            // ServiceType in key 2 and the error code in key 3.
                            ItemManager._Returned_ReleaseAction(
                                      (ServiceType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                      (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]
                                );
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_SERVICE_CARD_EXPIRE)
                        {
                            // IW_SERVICE_CARD_EXPIRE has no payload and is routed to PlayerManager
                            // instead of ItemManager.
                            PlayerManager._Returned_ServiceCardExpire();
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_GOLD_DAY_CARD_ON_THIRD_DAY)
                        {
                            // IW_GOLD_DAY_CARD_ON_THIRD_DAY passes the int in key 2 to
                            // PlayerManager.
                            PlayerManager._Returned_GiveGoldDayCardOnThirdLevel((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ITEM_WORK.IW_UPDATE_STYLE)
                        {
                            // IW_UPDATE_STYLE uses the same keys 4 to 12 and the same conversions
                            // as the style block in IW_WEAR_ITEM, but it reads them without
                            // checking for key 4. Keys 2 and 3 are not read. For example, key 4
                            // boxed as short 2 becomes "2" and parses to 2, and key 5 boxed as
                            // double 0.25 converts to 0.25f.
                            ItemManager._Returned_UpdateStyle(
                                            int.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString()),
                                            System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5], CultureInfo.InvariantCulture),
                                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6], CultureInfo.InvariantCulture),
                                                System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7], CultureInfo.InvariantCulture),
                                            System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)8], CultureInfo.InvariantCulture),
                                            System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)9], CultureInfo.InvariantCulture),
                                            System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)10], CultureInfo.InvariantCulture),
                                            int.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)11].ToString()),
                                            bool.Parse(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)12].ToString()));
                        }
                    }
                    break;
                //----------------------
                //----PROMO CODE WORK
                //----------------------
                case (byte)SERIAL_NUMBERS.PROMO_W:
                    {
                        // Key 1 is passed on as the ITEM_WORK action itself. Key 2 is cast, not
                        // converted, so it must be an actual string or null. Keys 3 to 5 give a
                        // TRANS_ERROR_TYPE and two ints.
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        {
                            ItemManager._Returned_Promo_Worker(
                                (ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                (string)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]);
                        }
                    }
                    break;

                case (byte)SERIAL_NUMBERS.PACK_W:
                    {
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        {
                            // PACK_W has the promo layout without the string: the action in key 1,
                            // the error code in key 2 and ints in keys 3 and 4.
                            ItemManager._Returned_Pack_Worker(
                                (ITEM_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                    }
                    break;

                //-----------------------
                //----MATRIX
                //-----------------------
                case (byte)SERIAL_NUMBERS.PLAYER_SEND_MATRIX_HALL:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {

                    }
                    break;
                case (byte)SERIAL_NUMBERS.PLAYER_SEND_MATRIX_GAME:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {

                    }
                    break;
                //------------------------------------------------------------------
                //----Pay
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_BUY_ITEMS_ERROR:
                    // Key 1 is checked but its value is not used. The four payload values come
                    // from keys 2 to 5, matching the layout of IW_MSG.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        ItemManager._Returned_Msg(
                            (Buy_Item_Type)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                            (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                            (TRANS_ERROR_TYPE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                            (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]);
                    }
                    break;
                //------------------------------------------------------------------
                //----MSG WORK
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.MSG_WORK:
                    // Key 1 is a MSG_GAME_WORK selector. The MGW_SET_SETTING branch compares the values as
                    // int, while the others compare them as enums.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((MSG_GAME_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == MSG_GAME_WORK.MSW_GET_MSG)
                        {
                            // For MSW_GET_MSG, the byte[] in key 2 goes to MessengerManager.
                            // MSW_ONE, below, uses the same key with a different callback.
                            MessengerManager._Returned_GetMSGResiver((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((int)(MSG_GAME_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)MSG_GAME_WORK.MGW_SET_SETTING)
                        {
                            // MGW_SET_SETTING passes an int from key 2, an MSGW_SETT from key 3
                            // and a bool from key 4, in key order, to PlayerManager.
                            PlayerManager._Returned_ChengMsgSetting((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (MSGW_SETT)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], (bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        else if ((MSG_GAME_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == MSG_GAME_WORK.MSW_ONE)
                        {
                            MessengerManager._Returned_GetOneMSGResiver((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((MSG_GAME_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == MSG_GAME_WORK.MGW_SET_ALL_SETTING)
                        {
                            // MGW_SET_ALL_SETTING hands the whole settings payload in key 2 to
                            // PlayerManager as a byte[].
                            PlayerManager._Returned_SetAllMsgSetting((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((MSG_GAME_WORK)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == MSG_GAME_WORK.MGW_SET_PLATFORM_ID)
                        {
                            // MGW_SET_PLATFORM_ID reads a Validation_Platform from key 2 and the
                            // text of key 3.
                            PlayerManager._Returned_RegistrPlayerPlatformId((Validation_Platform)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString());


                        }
                    break;
                //------------------------------------------------------------------
                //----MSG GENDER
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_GENDER:
                    // Key 1 is unboxed directly as GENDER, so the boxed value must match the
                    // enum's underlying type.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        PlayerManager._Returned_SetGender((GENDER)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]);
                    break;
                //------------------------------------------------------------------
                //----MSG DLC ACTIONS
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_DLC:
                    // The check is on key 1, but the byte[] passed to DLCManager comes from key 2.
                    // The value in key 1 is not used.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        DLCManager._Returned_DLC((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                    break;
                //------------------------------------------------------------------
                //----MSG GET PLAYER
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.PLAYER_DATA:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        // Keys 1, 3 and 4 become text and key 5 a GENDER, in that order. Key 2 is
                        // never read.
                        PlayerManager._Returned_SetAllPlayerData(

                            ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1].ToString(),
                            ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3].ToString(),
                            ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString(),
                            (GENDER)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]);
                    }
                    break;
                //------------------------------------------------------------------
                //----MSG SPLIT (MONEY)
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.SPLIT_MONEY_WORK:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        // SMG_GET_ENABLE_PLAYE reads its values from keys 2 to 4. Most other split-money
                        // branches start their payload at key 3.
                        if (((int)(SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1]) == (int)SplitMoneyGame.SMG_GET_ENABLE_PLAYE)
                        {
                            SplitMoneyGameManager._Returned_EnableGameCount((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMG_GET_F_RANDOM)
                        {
                            // SMG_GET_F_RANDOM ignores key 2 and starts the game with the int from
                            // key 3.
                            SplitMoneyGameManager._Returned_StartGame((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMG_SET_NEXT)
                        {
                            // SMG_SET_NEXT passes a byte[] from key 3 and an int from key 4.
                            SplitMoneyGameManager._Returned_Splits_ID((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMG_END_SPLIT_GAME)
                        {
                            // SMG_END_SPLIT_GAME passes an int from key 3 and a byte[] from key 4.
                            SplitMoneyGameManager._Returned_End_Game((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_GET_LAST_SPLIT)
                        {
                            // SMD_GET_LAST_SPLIT passes only the byte[] in key 3.
                            SplitMoneyGameManager._Returned_Last_Game_Split((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_SET_SPLIT)
                        {
                            // SMD_SET_SPLIT has no payload. The selector alone triggers the
                            // callback.
                            SplitMoneyGameManager._Returned_SetSplit();
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_CONT_GAME)
                        {
                            // SMD_CONT_GAME has the widest split-money payload: byte[], int,
                            // byte[], byte[] and int from keys 3 to 7, in key order.
                            SplitMoneyGameManager._Returned_Continue_Game(
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_NO_GAME_START)
                        {
                            // SMD_NO_GAME_START and SMD_ERR_NO_SPLIT_GAME, below, carry no
                            // payload.
                            SplitMoneyGameManager._Returned_No_Game_Start();
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_GET_CURENT_POINT)
                        {
                            // SMD_GET_CURENT_POINT reads its int from key 2, not key 3.
                            SplitMoneyGameManager._Returned_Curent_Point((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_ERR_NO_SPLIT_GAME)
                        {
                            SplitMoneyGameManager._Returned_No_Point();
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_GET_SPLIT_GAME_STATUS)
                        {
                            // SMD_GET_SPLIT_GAME_STATUS and SMD_GAME_IS_PAUSED share one layout:
                            // four ints from keys 2 to 5 and a SplitMoneyGameType in key 6. Only
                            // the callback differs.
                            SplitMoneyGameManager._Returned_Split_Game_Status(
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5],
                                (SplitMoneyGameType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_GAME_IS_PAUSED)
                        {
                            SplitMoneyGameManager._Returned_Split_Game_Statuss_Paused(
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5],
                                (SplitMoneyGameType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_NEW_GAME_ADD)
                        {
                            // SMD_NEW_GAME_ADD unboxes key 2 as a bool.
                            SplitMoneyGameManager._Returned_NewSplitGameAdd((bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_SET_PAUSE)
                        {
                            SplitMoneyGameManager._Returned_SplitGameIsPaused();
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_LEVEL_SEND)
                        {
                            // SMD_LEVEL_SEND and SMD_PRIZE_ADDED each pass the int in key 2.
                            // SMD_GET_LEVEL_STAT passes a byte[] from the same key.
                            SplitMoneyGameManager._Returned_Player_Level((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_GET_LEVEL_STAT)
                        {
                            SplitMoneyGameManager._Returned_GetGameSplitStatistic((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((SplitMoneyGame)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SplitMoneyGame.SMD_PRIZE_ADDED)
                        {
                            SplitMoneyGameManager._Returned_PrizeAdded((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    }
                    break;

                //------------------------------------------------------------------
                //----GET SHARE SPLIT
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.SHARE:
                    // The three conditions short-circuit left to right. Key 2 is read only when
                    // key 1 exists and equals S_SPLIT, and only the IS_GET action is handled.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1) &&
                        (SHARE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SHARE.S_SPLIT &&
                        (SHARE_SPLIT_ACTION)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2] == SHARE_SPLIT_ACTION.IS_GET)
                    {
                        // Key 3 is an int flag: 0 becomes false and any other value becomes true,
                        // so 2 gives true. Key 4 is turned to text.
                        PlayerManager._Returned_ShareSplit((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3] == 0 ? false : true,
                             ((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4].ToString());
                    };
                    break;
                //------------------------------------------------------------------
                //----OTHER
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.OTHER_P:
                    // Key 1 is an OTHER_SENDER_INDEX, and three values are handled.
                    // UPDATE_STATISTIC goes to PlayerManager, and the other two go to
                    // PlayerReceiver.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((OTHER_SENDER_INDEX)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == OTHER_SENDER_INDEX.UPDATE_STATISTIC)
                        {
                            PlayerManager._Returned_SetUpdateStatistic((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((OTHER_SENDER_INDEX)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == OTHER_SENDER_INDEX.PLAYER_NOT_LOGIN)
                        {
                            // PLAYER_NOT_LOGIN carries no payload beyond the selector.
                            PlayerReceiver._Returned_NoAutorization();
                        }
                        else if ((OTHER_SENDER_INDEX)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == OTHER_SENDER_INDEX.GET_PLAYER_STATUS)
                        {
                            // GET_PLAYER_STATUS reads an int from key 2 and a PlayerStatus from
                            // key 3.
                            PlayerReceiver._Returned_PlayerStatusSendResiver((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (PlayerStatus)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);

                        }
                    };

                    break;
                //-------------------------------------------------------------
                //-- HELPER WORKS
                //-------------------------------------------------------------
                case (byte)255:
                    // Operation code 255 is matched as a literal byte, not a SERIAL_NUMBERS
                    // member. Key 1 must unbox as HelperGameManager.HelpersWork, and only
                    // HW_Send_Byte_to_Client is handled.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((HelperGameManager.HelpersWork)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == HelperGameManager.HelpersWork.HW_Send_Byte_to_Client)
                        {
                            // Passes the int in key 2 and the byte[] in key 3, in that order.
                            HelperGameManager._Returned_SendByteToClient((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                    break;
                //------------------------------------------------------------------
                //--------------------------VOTING
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.VOTE_SISTEM:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        // Only VOTING and GET are handled. Any other VOTING_ACTION falls through
                        // with no call.
                        if ((VOTING_ACTION)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == VOTING_ACTION.VOTING)
                        {
                            // VOTING returns a bool in key 2, while GET returns bytes in key 2.
                            VotingManager._Return_SendVote((bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((VOTING_ACTION)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == VOTING_ACTION.GET)
                        {
                            VotingManager._Return_GetVote((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    };
                    break;
                //-----------------------
                //--EXPERIENCE WORK
                //---------------
                case (byte)SERIAL_NUMBERS.EXPERIENCE:
                    {
                        // Eight values are passed from keys 1 to 8: a PlayerExperience, two ints,
                        // a bool, three ints and a float. Key 8 must be a boxed float, not a
                        // double.
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                            PlayerManager._Returned_GetExperience((PlayerExperience)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                ((bool)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]), ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)5]),
                                ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)6]), ((int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7]),
                                ((float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)8]));
                    }
                    break;
                //-----------------------
                //--STATISTICS WORK
                //---------------
                case (byte)SERIAL_NUMBERS.STATISTICS:
                    {
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        {
                            // Key 1 is a PlayerStatAction. PS_ADD and PS_REMOVE also pass the action itself
                            // on, along with three floats from keys 2 to 4.
                            if ((PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == PlayerStatAction.PS_ADD || (PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == PlayerStatAction.PS_REMOVE)
                            {
                                PlayerManager._Returned_StatsResult((PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                    (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                    (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                            }
                            else if ((PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == PlayerStatAction.PS_UPDATE)
                            {
                                // PS_UPDATE reads the same three floats as PS_ADD and PS_REMOVE,
                                // but does not pass the action on.
                                PlayerManager._Returned_CurStatsUpdate((float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], (float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                    ((float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]));
                            }
                            else if ((PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == PlayerStatAction.PS_ADD_POINTS)
                            {
                                // PS_ADD_POINTS uses only the float in key 2. Other
                                // PlayerStatAction values are ignored.
                                PlayerManager._Returned_StatPointUpdate((float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                            }
                        }
                    }
                    break;

                case (byte)SERIAL_NUMBERS.DAILY_REWARD:
                    {
                        // Passes a DAILY_REWARD_CODE from key 1 and an int from key 2.
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                            PlayerManager._Returned_DailyRewardStatus((DAILY_REWARD_CODE)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                                 (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                    }
                    break;
                //------------------------------------------------------------------
                //--------------------------SYSTEM
                //------------------------------------------------------------------
                case 250:
                    // Code 250 is a literal, not a SERIAL_NUMBERS member. The && short-circuits,
                    // so key 1 is cast only when present, and only SYSTEM.DATETIME is handled.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1) &&
                        (SYSTEM)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == SYSTEM.DATETIME)
                    {
                        // Key 2 must be a boxed long. It is passed on unchanged as the server time
                        // value.
                        SystemManager._Returned_ServerDateTiem((long)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                    };
                    break;
                //--  --------OTHER PLAYER FOG
                case (byte)SERIAL_NUMBERS.OTHER_FOG:
                    // Three GET_OTHER_PLAYER_DATA actions each read a byte[] from key 2. The
                    // player data goes to PlayerManager, while inventory and services go to
                    // ItemManager.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((GET_OTHER_PLAYER_DATA)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == GET_OTHER_PLAYER_DATA.GET_PLAYER_DATA)
                        {
                            PlayerManager._Returned_OtherPlayerData((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                        else if ((GET_OTHER_PLAYER_DATA)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == GET_OTHER_PLAYER_DATA.GET_PLAYER_INVENTORY)
                        {
                            ItemManager._Returned_OtherPlayerInventory(((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]));
                        }
                        else if ((GET_OTHER_PLAYER_DATA)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == GET_OTHER_PLAYER_DATA.GET_PLATER_SERVICES)
                        {
                            // Services also carry an int in key 3, passed after the bytes.
                            ItemManager._Returned_OtherPlayerServices(((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]), (int)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                    }
                    break;
                //------------------------------------------------------------------
                //---- STACH OPEN 
                //------------------------------------------------------------------
                case (byte)SERIAL_NUMBERS.STASH_OPEN:
                    // Only key 1 is required. Keys 2 to 4 are each optional and default to 0, 0
                    // and null. For example, a reply with key 1 and key 3 set to 5 reaches the
                    // manager with gold 0, silver 5 and no stash data.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        float _golden = 0f;
                        float _silver = 0f;
                        byte[] _stashData = null;
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)2))
                        {
                            // Writes the raw key 2 value to the Unity log at error level before
                            // converting it.
                            Debug.LogError(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                            // Gold is converted, so an int, float or string in key 2 is
                            // accepted if it parses under the invariant culture.
                            _golden = System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2], CultureInfo.InvariantCulture);
                        }
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)3))
                        {
                            // Silver is converted under the same invariant culture as gold, so
                            // "2.5" gives 2.5f on every device.
                            _silver = System.Convert.ToSingle(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3], CultureInfo.InvariantCulture);
                        }
                        if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)4))
                        {
                            // Key 4 is cast, not converted, so it must hold a byte[] or null.
                            _stashData = (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4];
                        }
                        // Key 1 is unboxed as PlayerStashed and passed with the three values
                        // gathered above, whether they were read or left at their defaults.
                        PlayerManager._Returned_StashedUpdate((PlayerStashed)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1],
                            _golden,
                            _silver,
                            _stashData);
                    }
                    break;
                case (byte)SERIAL_NUMBERS.EVENT_RECIVER:
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        #region Force Sender
                        // The whole parameter dictionary, key 1 included, is handed over as it is.
                        // EventManager does its own key reading.
                        EventManager.Recieve_Universal_Event((Dictionary<byte, object>)operationResponse.Parameters);
                        #endregion
                    }
                    break;
                case (byte)SERIAL_NUMBERS.PLAYER_PROMO:
                    // Key 1 is tested against two different enums in two separate ifs, not an else
                    // chain. Key 2 is read as text in the first and unboxed as float in the
                    // second.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((PlayerStatAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == PlayerStatAction.PS_PROMO_UPDATE)
                        {
                            PlayerManager._Returned_UpdatePersonalPromo(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2].ToString());
                        }
                        // This compares as int because key 1 is tested here against PlayerAction,
                        // a different enum from the PlayerStatAction above.
                        if ((int)(PlayerAction)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == (int)PlayerAction.UpdatePaymentData)
                        {
                            PlayerManager._Returned_UpdatePaymentData((float)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    }
                    break;
                case (byte)SERIAL_NUMBERS.QUEST_PLAYER:
                    // Only QuestActionType.UPD_STATE is handled, and its byte[] comes from key 2.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        if ((QuestActionType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == QuestActionType.UPD_STATE)
                        {
                            QuestManager._Returned_UpdateState((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                        }
                    break;
                case (byte)SERIAL_NUMBERS.PLAYER_CHALLENGE:
                    // Six separate ifs each re-read key 1. With distinct ChallengeCommand values,
                    // at most one matches. Most branches read a ChallengeCommandResult from key 3
                    // and a byte[] from key 4. CHALLENGE_INFO reads bytes from key 3, and
                    // CHALLENGE_MATCH_COMPLETED reads a long from key 2 and bytes from key 3.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                    {
                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_INFO)
                        {
                            ChallengeManager._OnGetChallengeInfo((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_PLAY_GAME)
                        {
                            // CHALLENGE_PLAY_GAME passes only the result code from key 3. Key 4 is
                            // not read.
                            ChallengeManager._OnPlayGame((ChallengeCommandResult)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }
                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_COMPLETED_HISTORY)
                        {
                            ChallengeManager._OnGetCompletedChallenged((ChallengeCommandResult)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_PICKUP_REWARD)
                        {
                            ChallengeManager._OnGetReward((ChallengeCommandResult)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_MATCH_COMPLETED)
                        {
                            // Key 2 must be a boxed long here, unlike the int-sized values most
                            // other branches read.
                            ChallengeManager._OnMatchCompleted((long)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3]);
                        }

                        if ((ChallengeCommand)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1] == ChallengeCommand.CHALLENGE_COMPLETED_RESULT)
                        {
                            ChallengeManager._OnChallengeEnded((ChallengeCommandResult)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)3],
                                (byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)4]);
                        }
                    }

                    break;

                //-- SPINER
                case (byte)SERIAL_NUMBERS.PLAYER_SPIN:
                    // A nested switch on key 1 as SpinnerActionType. UPD_STATE and REWARD forward
                    // a byte[] from key 2, and ROLL forwards a SpinnerCommandResult from key 2.
                    // The four ticket actions are matched and do nothing, and any other value
                    // leaves the switch with no call.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey((byte)1))
                        switch ((SpinnerActionType)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1])
                        {
                            case SpinnerActionType.UPD_STATE:
                                {
                                    FreespinManager.DataReceiver.OnGetFreespinInfo((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);

                                    break;
                                }
                            case SpinnerActionType.ROLL:
                                {
                                    // Key 2 is unboxed as SpinnerCommandResult, so the server must
                                    // send it boxed as that type.
                                    SpinnerCommandResult _params = (SpinnerCommandResult)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2];
                                    FreespinManager.DataReceiver.OnGetFreespinRoll(_params);
                                    break;
                                }
                            case SpinnerActionType.REWARD:
                                {
                                    FreespinManager.DataReceiver.OnGetFreespinReward((byte[])((Dictionary<byte, object>)operationResponse.Parameters)[(byte)2]);
                                    break;
                                }
                            // The ticket-added and tickets-exhausted cases, here and in the next
                            // three, end with break and read no keys.
                            case SpinnerActionType.PAID_TICKET_ADDED:
                                {
                                    break;
                                }
                            case SpinnerActionType.FREE_TICKET_ADDED:
                                {
                                    break;
                                }
                            case SpinnerActionType.PAID_TICKETS_EXHAUSTED:
                                {
                                    break;
                                }
                            case SpinnerActionType.FREE_TICKETS_EXHAUSTED:
                                {
                                    break;
                                }
                        }
                    break;
                // An unhandled code is logged as a warning with its number, and the reply is
                // otherwise dropped.
                default:
                    Debug.LogWarning("Cannot handle OperationCode: " + operationResponse.OperationCode);
                    break;
            }
        }

        /// <summary>
        /// Entry point for events the server pushes without a request. Unlike SwitchOperations, it
        /// does no return-code check. It switches on eventData.Code and handles three codes,
        /// casting each SERIAL_NUMBERS member to int for the labels.
        /// </summary>
        public static void SwitchEvent(EventData eventData)
        {

            switch (eventData.Code)
            {
                #region games

                // Game events go to the same handler as GAMES replies, so SetGameOperationManager
                // must already have run.
                case (int)SERIAL_NUMBERS.GAMES:
                    _gameOperationManager.SwitchGameEvent(eventData);
                    break;
                #endregion

                #region TURNAMENTS
                case (int)SERIAL_NUMBERS.TURNAMENT:
                    {
                        // Key 1 is read once into _type here, instead of being recast in each
                        // branch as SwitchOperations does.
                        if (((Dictionary<byte, object>)eventData.Parameters).ContainsKey((byte)1))
                        {
                            Tur_Code _type = (Tur_Code)((Dictionary<byte, object>)eventData.Parameters)[(byte)1];
                            if (_type == Tur_Code.T_START_TUR)
                            {
                                // T_START_TUR skips keys 2 and 3 and takes the byte[] from key 4.
                                STurnamentManager._EReturned_TurnamentStart((byte[])((Dictionary<byte, object>)eventData.Parameters)[(byte)4]);
                            }
                            else if (_type == Tur_Code.T_MSG)
                            {
                                // T_MSG reads a Game_MSG_Type from key 2 and three ints from keys
                                // 3 to 5. Key 4 holds an int here, not bytes as in T_START_TUR.
                                STurnamentManager._EReturned_SendMSG((Game_MSG_Type)((Dictionary<byte, object>)eventData.Parameters)[(byte)2],
                                    (int)((Dictionary<byte, object>)eventData.Parameters)[(byte)3], (int)((Dictionary<byte, object>)eventData.Parameters)[(byte)4],
                                    (int)((Dictionary<byte, object>)eventData.Parameters)[(byte)5]);
                            }
                        }
                    };
                    break;
                #endregion        


                case (int)SERIAL_NUMBERS.SERVER_LOG:
                    #region DEBUG
                    {
                        // Concatenating with string.Empty calls the dictionary's ToString. The
                        // resulting text is logged at error level through Logger.Global with an
                        // empty argument array.
                        Logger.Global.LogError(string.Empty + ((Dictionary<byte, object>)eventData.Parameters), new object[0]);
                    };
                    #endregion
                    break;
                default:
                    {
                        // Any other event code writes a fixed "Error!" text that does not include
                        // the code.
                        Debug.Log("Error!");
                    }
                    break;
            }

        }

        #endregion
    }
}
