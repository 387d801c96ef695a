/*
 * Holds the locally signed-in player's data in one shared static record and acts as the
 * client-side hub for that player. Outgoing requests are packed into byte-keyed dictionaries and
 * handed to Connector.Sender with an operation code. Server replies come back through the
 * _Returned_ methods, which update the record and then notify PlayerReceiver. The record stays
 * null until a login or registration reply deserializes one, or until LoadPlayerFromPrefs restores
 * a cached copy. While it is null, the read accessors return fallback values instead of throwing.
 * Data about other players is deserialized and passed on without touching the local record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using FSerialize;
using Models;
using Receiver;
using UnityEngine;
using Utils;
using static System.Linq.Enumerable;

namespace Managers
{
    public class PlayerManager
    {
        /// <summary>
        /// PlayerPrefs key under which SavePlayerToPrefs stores the serialized record and
        /// LoadPlayerFromPrefs reads it back. The field is public and not readonly, so reassigning
        /// it makes an earlier cache unreachable under the new key.
        /// </summary>
        public static string cashed_player = "cashed_player";
        /// <summary>
        /// The one shared player record; null means no player is loaded. Login and registration
        /// replies and LoadPlayerFromPrefs replace the whole object, and RegistrLocalPlayerGuest
        /// sets it back to null. The getters guard against null; several _Returned_ handlers
        /// dereference it directly.
        /// </summary>
        private static mdl_Player_Data Player; // информация об игроке
        public static event ActionIntEventHandler RoomStatsUpdate;
        /// <summary>
        /// Stored in PlayerPrefs on its own, outside the Player record, so it survives
        /// RegistrLocalPlayerGuest clearing the record. When the key is absent, Unity's GetString
        /// returns an empty string.
        /// </summary>
        public static string HESH_PASS { get => PlayerPrefs.GetString("heshpass"); set => PlayerPrefs.SetString("heshpass", value); }
        /// <summary>
        /// Empty when no player is loaded; _Returned_UpdatePersonalPromo is the method here that
        /// writes the underlying promo field.
        /// </summary>
        public static string promocode
        {
            get
            {
                if (Player != null)
                {
                    return Player.promo;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the record's own list object. With no player loaded, each call builds a new
        /// empty list, so anything a caller adds to it is lost.
        /// </summary>
        public static List<int> friendsList
        {
            get
            {
                if (Player != null)
                {
                    return Player.stashed_friends_list;
                }
                return new List<int>();
            }
        }
        /// <summary>
        /// No method in this class writes the per-friend amounts; they change only when the whole
        /// record is replaced. _Returned_StashedUpdate touches the stashed coins, chips and friend
        /// list, but not these.
        /// </summary>
        public static float stashed_chips_for_each_friend
        {
            get
            {
                if (Player != null)
                {
                    return Player.stashed_chips_for_each_friend;
                }
                return 0f;
            }
        }
        public static float stashed_coins_for_each_friend
        {
            get
            {
                if (Player != null)
                {
                    return Player.stashed_coins_for_each_friend;
                }
                return 0f;
            }
        }
        /// <summary>
        /// Backed by payment_data, which _Returned_UpdatePaymentData overwrites before invoking
        /// PaymentDataUpdated with the same value.
        /// </summary>
        public static float paymantData
        {
            get
            {
                if (Player != null)
                {
                    return Player.payment_data;
                }
                return 0f;
            }
        }
        /// <summary>
        /// Backed by stashed_coins, which the balance and all-data branches of
        /// _Returned_StashedUpdate overwrite with the amount the server sends.
        /// </summary>
        public static float stackedCoins
        {
            get
            {
                if (Player != null)
                {
                    return Player.stashed_coins;
                }
                return 0f;
            }
        }
        /// <summary>
        /// Backed by stashed_chips, which is written alongside stashed_coins in
        /// _Returned_StashedUpdate.
        /// </summary>
        public static float stackedChips
        {
            get
            {
                if (Player != null)
                {
                    return Player.stashed_chips;
                }
                return 0f;
            }
        }
        /// <summary>
        /// Reads country_code. The location and all-data replies write p_Country instead, so those
        /// replies do not change what this returns.
        /// </summary>
        public static string countryCode
        {
            get
            {
                if (Player != null)
                {
                    return Player.country_code;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Starts as an empty lambda so _Returned_UpdatePaymentData can invoke it without a null
        /// check. Subscribers should use +=, because assigning with = replaces every existing
        /// handler.
        /// </summary>
        public static Action<float> PaymentDataUpdated = (float a) => { };
        /// <summary>
        /// Defaults to true when no player is loaded. The setter sends UpdateBotsOnFlag only when
        /// the value actually changes, then writes the local flag at once rather than waiting for
        /// the server. That message goes out only while connected, but the local write happens
        /// either way. With no player, the setter neither sends nor stores anything.
        /// </summary>
        public static bool ChalengeisBot
        {
            get
            {
                if (Player != null)
                {
                    return Player.isBotsOn;
                }
                return true;
            }
            set
            {
                if (Player != null)
                {
                    if (Player.isBotsOn != value)
                    {
                        UpdateBotsOnFlag(value);
                    }
                    Player.isBotsOn = value;
                }
            }
        }
        /// <summary>
        /// Defaults to true when no player is loaded, so tutorial-gated code treats an absent
        /// player as finished. The setter changes only the local record; UpdateTutorialFlag has to
        /// be called separately to tell the server.
        /// </summary>
        public static bool tutorialComplete
        {
            get
            {
                if (Player != null)
                {
                    return Player.isTutorialComplete;
                }
                return true;
            }
            set
            {
                if (Player != null)
                {
                    Player.isTutorialComplete = value;
                }
            }
        }
        /// <summary>
        /// Null when no player is loaded. The setter is local only; the server's value arrives
        /// through _Returned_UpdateMD5FriendHash.
        /// </summary>
        public static string fbFriendsChecksum { get => Player?.fb_friends_checksum; set { if (Player != null) Player.fb_friends_checksum = value; } }
        /// <summary>
        /// Reports false whenever the connector is disconnected. The stored flag is not cleared on
        /// disconnect, so once the connection is back the getter again reports whatever was stored,
        /// unless something set it false in between.
        /// </summary>
        public static bool isPlayerAuthorized
        {
            get
            {
                if (Connector.IsConnected)
                {
                    return _playerAuthorized;
                }
                return false;
            }
            set => _playerAuthorized = value;
        }
        public static bool ShowShare = false;
        /// <summary>
        /// Set true by the successful login and registration replies. Besides the public setter,
        /// nothing here resets it, including NoAutorization and finalyLeaveGame.
        /// </summary>
        private static bool _playerAuthorized = false;
        /// <summary>
        /// With no player loaded, builds a fresh statistic object with an empty dictionary, so a
        /// caller can look up p_Statistic_Dic without a null check. That object is not stored, so
        /// each call returns a new one.
        /// </summary>
        internal static mdl_Player_Statistic getStatistic()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.p_Statistic;
            }
            mdl_Player_Statistic statistic;
            statistic = new mdl_Player_Statistic();
            statistic.p_Statistic_Dic = new Dictionary<string, int>();
            return statistic;
        }
        /// <summary>
        /// An absent or empty cache leaves Player as it was, including any record already loaded. A
        /// restored record does not set _playerAuthorized, so isPlayerAuthorized stays false until
        /// a server login succeeds. The string is the FastSerialize form written by
        /// SavePlayerToPrefs.
        /// </summary>
        public static void LoadPlayerFromPrefs()
        {
            string str = PlayerPrefs.GetString(cashed_player, string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                Player = FastSerialize.DeserializeFomStr<mdl_Player_Data>(str) as mdl_Player_Data;
            }
        }
        /// <summary>
        /// Does nothing when no player is loaded, so an earlier cached copy is kept rather than
        /// overwritten. Unity writes PlayerPrefs to disk on a clean quit or on an explicit
        /// PlayerPrefs.Save, and this method calls neither.
        /// </summary>
        public static void SavePlayerToPrefs()
        {
            if (Player != null)
            {
                PlayerPrefs.SetString(cashed_player, FastSerialize.SerializeToStr(Player));
            }
        }
        // возвращает id локального игрока
        public static int PlayerIdentifier()
        {
            // Returns -1 as the no-player value, which cannot be mistaken for the 0 fallback used
            // by the level and experience getters.
            if (Player != null)
            {
                return Player.p_ID;
            }
            return -1;
        }
        // получить текущий уровень игрока
        public static int GetLevel()
        {
            // Reads p_Level, which setLevel writes. GetPlayerLevel reads cur_level instead, which
            // _Returned_GetExperience updates. The two fields are kept separately, and nothing
            // here copies one into the other.
            if (Player != null)
            {
                return Player.p_Level;
            }
            return 0;
        }
        // получить текущее количество очков ума
        public static float getCurrentSmartness()
        {
            if (PlayerManager.Player != null)
            {
                // The current values are overwritten as a set by _Returned_CurStatsUpdate; the
                // account values read further down are changed by _Returned_StatsResult.
                return PlayerManager.Player.currentSmartness;
            }
            return 0f;
        }

        // получить текущее количество очков скорости
        public static float getCurrentSpeed()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.currentSpeed;
            }
            return 0f;
        }

        // получить текущее количество очков силы
        public static float getCurrentStrength()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.currentStrength;
            }
            return 0f;
        }

        // получить количество очков ума акккаунта
        public static float getPSmartness()
        {
            if (PlayerManager.Player != null)
            {
                // The account stat values move only when a PS_ADD or PS_REMOVE result passes the
                // stat-point check in _Returned_StatsResult.
                return PlayerManager.Player.p_Smartness;
            }
            return 0f;
        }

        // получить количество очков скорости акккаунта
        public static float getPSpeed()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.p_Speed;
            }
            return 0f;
        }

        // получить количество очков силы акккаунта
        public static float getPStrength()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.p_Strength;
            }
            return 0f;
        }

        // получить список всех достижений акккаунта
        public static Dictionary<int, mdl_Achievement> getAchivList()
        {
            if (PlayerManager.Player != null)
            {
                // The login and registration replies call Player.GetAllAchievement before marking
                // the player authorized, so the dictionary has been filled by the time listeners
                // are notified.
                return PlayerManager.Player.p_Achiv_List;
            }
            return new Dictionary<int, mdl_Achievement>();
        }

        // получить текущий опыт аккаунта
        internal static int getCurExp()
        {
            if (PlayerManager.Player != null)
            {
                // _Returned_GetExperience stores current_exp plus count here, not the raw
                // current_exp from the reply.
                return PlayerManager.Player.cur_experience;
            }
            return 0;
        }

        // получить количество опыта текущего уровня
        internal static int getCurLevelExp()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.cur_level_exp;
            }
            return 0;
        }

        // получить количество опыта необходимо для выполнения следующего уровня
        internal static int getNextLevelExp()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.next_level_exp;
            }
            // Falls back to 1, unlike the other experience getters, which fall back to 0.
            return 1;
        }

        // получить количество монет аккаунта
        public static int getCoins()
        {
            if (PlayerManager.Player != null)
            {
                // The balance is a float and is rounded with Mathf.RoundToInt, which sends halves
                // to the even neighbour: 12.5 gives 12, 13.5 gives 14 and 12.6 gives 13.
                return Mathf.RoundToInt(Player.p_Balance);
            }
            return 0;
        }

        /// <summary>
        /// Returns the second balance, p_Balance1, with the same rounding as getCoins.
        /// _Returned_BalanceWork writes both balances on every update.
        /// </summary>
        public static int getChips()
        {
            if (PlayerManager.Player != null)
            {
                return Mathf.RoundToInt(PlayerManager.Player.p_Balance1);
            }
            return 0;
        }

        // реакция на сообщение об ошибке авторизации
        public static void NoAutorization()
        {
            // Only forwards the notice to PlayerReceiver; the record and _playerAuthorized are
            // left as they are.
            PlayerReceiver._Returned_NoAutorization();
        }


        internal static Dictionary<int, mdl_Room_Stats> getRoomStats()
        {
            if (PlayerManager.Player != null)
            {
                // Returns the record's dictionary itself, which _Returned_RoomStat writes into by
                // room_id.
                return Player.p_Room_Stats;
            }
            return new Dictionary<int, mdl_Room_Stats>();
        }

        internal static string getPIOSID()
        {
            if (PlayerManager.Player != null)
            {
                // Empty until _Returned_RegistrPlayerPlatformId stores an iOS id, or until a
                // record that already has one is loaded.
                return PlayerManager.Player.p_IosID;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the id, password, hardware id (null is allowed) and platform under keys 1 to 4
        /// with operation code 2. The local record changes only when _Returned_LoginSuccessfully
        /// runs. While disconnected, the request is only logged and no callback follows.
        /// </summary>
        public static void LoginLocalPlayer(int pId, string pass, string hwid = null, string platform = "")
        {
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, pId },
                { 2, pass },
                { 3, hwid },
                { 4, platform } };
                Connector.Sender(2, dictionary, true);
            }
            else
            {
                Loger.Log("not connect to server");
            }
        }

        internal static string getAlias()
        {
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.p_Alias;
            }
            // Falls back to the literal "Player" so display code always has a name to show.
            return "Player";
        }
        // получить текущий уровень игрока
        public static int GetPlayerLevel()
        {
            if (Player != null)
            {
                return Player.cur_level;
            }
            return 0;
        }

        // регистрация нового пользователя
        public static void RegistrLocalPlayer(string name, string email, string pass, string country, string city, string hwid = null, string platform = "")
        {
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, name },
                { 2, email },
                { 3, pass },
                { 4, country },
                { 5, city },
                { 6, hwid },
                { 7, platform }};
                Connector.Sender(3, dictionary, true);
            }
            else
            {
                Loger.Log("not connect to server");
            }
        }

        // возвращает - статус debug
        internal static bool getDebug()
        {
            // False when no player is loaded; _Returned_UpdateDebugFlag writes this flag.
            if (PlayerManager.Player != null)
            {
                return Player.isDebug;
            }
            return false;
        }
        // регистрация нового пользователя - free
        public static void RegistrLocalPlayerGuest(string platform = "")
        {
            // The record is cleared before the connection check, so an attempt made while offline
            // still leaves every getter on its fallback value. The PlayerPrefs cache and
            // _playerAuthorized are not touched. Key 6 carries Unity's
            // SystemInfo.deviceUniqueIdentifier in place of a caller-supplied hardware id.
            PlayerManager.Player = null;
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
            {
                { 1, "FREE" },
                { 2, "FREE" },
                { 3, string.Empty },
                { 4, string.Empty },
                { 5, string.Empty },
                { 6, SystemInfo.deviceUniqueIdentifier },
                { 7, platform }
            };
                Connector.Sender(3, dictionary, true);
            }
            else
            {
                Loger.Log("not connect to server");
            }
        }

        // запрос инфо об игроке ------------------------------------
        public static void GetOtherPlayerData(int pId)
        {
            // Operation code 6 with the id in key 1. The lower-case getOtherPlayerData further
            // down is a separate method that sends code 32 with a subcommand and does not check
            // the connection.
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, pId } };
                Connector.Sender(6, dictionary, true);
            }
            else
            {
                Loger.Log("not connect to server");
            }
        }


        // получает ответ от сервера успешной авторизации
        internal static void _Returned_LoginSuccessfully(byte[] data)
        {
            // Player is assigned before the null check. A reply that fails to deserialize
            // therefore drops any earlier record, and neither authorization nor a callback
            // follows. Achievements are loaded and the flag is set before PlayerReceiver is told,
            // so listeners see a complete, authorized record. The cache is written last.
            mdl_Player_Data player = (new mdl_Player_Data().BeckDeSerialize<mdl_Player_Data>(data)) as mdl_Player_Data;
            Player = player;
            if (Player == null)
                return;

            Player.GetAllAchievement();
            _playerAuthorized = true;
            // The id and password passed on are the ones in the server's reply, not the ones given
            // to LoginLocalPlayer.
            PlayerReceiver.LoginSuccessfully(player.p_ID, player.p_Pass);


            Loger.Log("Login Ok " + player.p_Alias + "  " + Player.p_Balance);

            //save playerToPrefs
            SavePlayerToPrefs();
        }

        // получает текущее количество стат-поинтов игрока
        internal static float getStatPoints()
        {
            // Stat points are spent locally by _Returned_StatsResult and set outright by
            // _Returned_StatPointUpdate and _Returned_GetExperience.
            if (PlayerManager.Player != null)
            {
                return PlayerManager.Player.p_StatPoints;
            }
            return 0f;
        }

        // получает ответ от сервера ошибка авторизации
        internal static void _Returned_LoginUnsuccessfully(int error)
        {
            // A failed login leaves the record and _playerAuthorized as they were; only the
            // receiver is told, with the server's error code.
            PlayerReceiver.LoginUnSuccessfully(error);
            Loger.Log("Login Bed - error = " + error);
        }

        // реакция на ответ сервера - правильная регистрация
        internal static void _Returned_RegistrSuccessfully(byte[] date)
        {
            // Follows the same steps in the same order as _Returned_LoginSuccessfully, including
            // dropping the old record when deserialization yields null.
            mdl_Player_Data player = (new mdl_Player_Data().BeckDeSerialize<mdl_Player_Data>(date)) as mdl_Player_Data;
            Player = player;
            if (Player == null)
                return;

            Player.GetAllAchievement();
            _playerAuthorized = true;
            PlayerReceiver.RegistrSuccessfully(Player.p_ID, Player.p_Pass);


            Loger.Log("Registr Ok " + Player.p_Alias + "  " + Player.p_Balance);

            //save playerToPrefs
            SavePlayerToPrefs();
        }

        // получает ответ от сервера ошибка регистрации
        internal static void _Returned_RegistrUnsuccessfully(int error)
        {
            // A failed registration does not restore the record that RegistrLocalPlayerGuest may
            // already have cleared.
            PlayerReceiver.RegistrUnSuccessfully(error);
            Loger.Log("Registr Bed - error = " + error);
        }

        // получает инфо об игроке
        internal static void _Returned_LoadOtherPlayerDataSuccessfully(byte[] date)
        {
            // The local record is never touched here. The catch covers deserialization and the
            // receiver's own success handler, so an exception thrown inside
            // LoadPlayerDateSuccessfully is also reported as a failure with the fixed code 111. A
            // null deserialization result does not throw and is passed on as success.
            try
            {
                mdl_Player_Data playerData = (new mdl_Player_Data().BeckDeSerialize<mdl_Player_Data>(date)) as mdl_Player_Data;

                PlayerReceiver.LoadPlayerDateSuccessfully(playerData);
            }
            catch
            {
                PlayerReceiver.LoadPlayerDateUnSuccessfully(111);
                Loger.Log("Get Player Data error");
            }
        }

        // получает инфо об ошибке
        internal static void _Returned_LoadOtherPlayerDataUnsuccessfully(int error)
        {
            // Forwards the server's error code unchanged, unlike the catch above, which always
            // reports 111.
            PlayerReceiver.LoadPlayerDateUnSuccessfully(error);
            Loger.Log("Get Player Data error = " + error);
        }

        // изменяем имя аккаунта
        public static void UpdateName(string name)
        {
            // Silently does nothing while disconnected. The local alias changes only when the
            // server answers through _Returned_ChengName.
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, name } };
                Connector.Sender(8, dictionary, true);
            }
        }

        // реакция на сообщение сервера - новое имя аккаунта
        public static void _Returned_ChengName(string name)
        {
            // Replies that arrive with no connection or no loaded player are dropped without
            // notifying anyone. The other single-field _Returned_ handlers here use the same
            // guard.
            if (!Connector.IsConnected || Player == null)
                return;

            Player.p_Alias = name;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_NAME);
        }

        // изменяем обучения аккаунта
        public static void UpdateTutorialFlag(bool flag)
        {
            // The bool goes out as the int 1 or 0. The reply handler treats any value above 0 as
            // true.
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, flag ? 1 : 0 } };
                Connector.Sender(34, dictionary, true);
            }
        }
        /// <summary>
        /// Same 1/0 encoding with operation code 35; _Returned_UpdateDebugFlag applies the server's
        /// answer.
        /// </summary>
        public static void UpdateDebugFlag(bool flag)
        {
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, flag ? 1 : 0 } };
                Connector.Sender(35, dictionary, true);
            }
        }
        /// <summary>
        /// Same 1/0 encoding with operation code 36. ChalengeisBot calls this only when the flag
        /// changes, and has already stored the new value locally.
        /// </summary>
        public static void UpdateBotsOnFlag(bool flag)
        {
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, flag ? 1 : 0 } };
                Connector.Sender(36, dictionary, true);
            }
        }

        // реакция на сообщение сервера - новый статус "обучения" аккаунта
        public static void _Returned_UpdateTutorialFlag(int flag)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            // Any positive value means true and 0 or a negative value means false; for example 2
            // gives true and -1 gives false.
            Player.isTutorialComplete = flag > 0 ? true : false;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_TUTORIAL_FLAG);
        }
        public static void _Returned_UpdateDebugFlag(int flag)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            Player.isDebug = flag > 0 ? true : false;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_DEBUG_FLAG);
        }
        public static void _Returned_UpdateBotsOnFlag(int flag)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            Player.isBotsOn = flag > 0 ? true : false;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_BOTS_ON_FLAG);
        }
        public static void _Returned_UpdateMD5FriendHash(string hash)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            // The server's hash string is stored exactly as received; no checksum is computed on
            // this side.
            Player.fb_friends_checksum = hash;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_MD5_FRIENDS_HASH);
        }

        // меняем место проживания аккаунта
        public static void _Returned_ChengLocation(string city, string country)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            // Writes p_City and p_Country; country_code, which countryCode reads, is left
            // unchanged.
            Player.p_City = city;
            Player.p_Country = country;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_LOCATION);
        }

        // меняем пол аккаунта
        public static void UpdateGender(GENDER gender)
        {
            // The enum value is boxed into the dictionary as is. The record's gender is updated
            // only when _Returned_SetGender runs.
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, gender } };
                Connector.Sender(22, dictionary, true);
            }
        }

        // реакция на изменения данных о поле
        public static void _Returned_SetGender(GENDER gender)
        {
            Player.gender = gender;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_GENDER);
        }

        // применяем настройки сообщений
        public static void SetMsgSetting(string setting, MSGW_SETT type, bool set)
        {
            // Converts the setting name and type into a numeric id using the player's own settings
            // model, then sends it under operation code 21. That code is shared with
            // SetAllMsgSetting and RegistrPlayerPlatformId, and the MSG_GAME_WORK value in key 1
            // tells them apart.
            int settingID = Player.player_msg_setting.GetSettingID(setting, type);
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, MSG_GAME_WORK.MGW_SET_SETTING },
                { 2, settingID },
                { 3, type },
                { 4, set }};
            Connector.Sender(21, dictionary, true);
        }

        // ответ на запрос применить настройки сообщений
        public static void _Returned_ChengMsgSetting(int paramId, MSGW_SETT type, bool set)
        {
            // The server answers with the numeric id rather than the setting name, and the
            // settings model applies it before the receiver is notified.
            Player.player_msg_setting.SetSetting(paramId, type, set);
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_MSG_SETT);
        }

        // применяем настройки сообщений
        public static void SetAllMsgSetting()
        {
            // Sends the whole settings model as one serialized string with MGW_SET_ALL_SETTING, so
            // the server receives every setting, not only those that changed.
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, MSG_GAME_WORK.MGW_SET_ALL_SETTING },
                { 2, Player.player_msg_setting.GetAllSerealizedSettingString() }};
                Connector.Sender(21, dictionary, true);
            }
        }

        /// <summary>
        /// Changes only the local p_Level; no message is sent to the server.
        /// </summary>
        internal static void setLevel(int currentLvl)
        {
            if (Player != null)
            {
                Player.p_Level = currentLvl;
            }
        }

        // ответ на запрос применить настройки сообщений
        public static void _Returned_SetAllMsgSetting(byte[] data)
        {
            // The raw reply bytes go straight to the settings model, which replaces its settings
            // before UPD_ALL_MSG_SET is raised.
            Player.player_msg_setting.SetAllSetting(data);
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_ALL_MSG_SET);
        }

        // применяем все данные аккаунта
        public static void SetAllPlayerData(string name, string city, string country, GENDER gender)
        {
            // Sends name, city, country and gender together with operation code 24. Nothing local
            // changes until _Returned_SetAllPlayerData runs.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, name },
                { 2, city },
                { 3, country },
                { 4, gender }};
            Connector.Sender(24, dictionary, true);
        }

        // ответ на запрос применить данные об аккаунте
        public static void _Returned_SetAllPlayerData(string name, string city, string country, GENDER gender)
        {
            // All four fields are overwritten first, and then a single UPD_ALL_PLAYER_DATA notice
            // is raised rather than one notice per field.
            Player.p_Alias = name;
            Player.p_City = city;
            Player.p_Country = country;
            Player.gender = gender;
            PlayerReceiver.UpdatePlayerDate(UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA);
        }


        // доабвить/удалить ключь-значения в хранилище ключ-значений аккаунта ------------------------------------------------------------
        public static void AddToKeyValueStore(string key, string value)
        {
            // The local store is written before the message is sent, so the new value is readable
            // at once, whatever the server does with it. Key 1 carries 1 here, and
            // RemoveFromKeyValueStore sends -1 on the same code 5. A later
            // _Returned_UpdateKeyValueStore replaces the whole dictionary, so local edits last
            // only until then.
            if (!Connector.IsConnected)
                return;

            if (!Player.p_Othe_Statistic_Dic.ContainsKey(key))
            {
                Player.p_Othe_Statistic_Dic.Add(key, value);
            }
            else
            {
                Player.p_Othe_Statistic_Dic[key] = value;
            }

            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, 1 },
                { 2, key },
                { 3, value} };
            Connector.Sender(5, dictionary, true);
        }

        public static void RemoveFromKeyValueStore(string key)
        {
            if (!Connector.IsConnected)
                return;

            // A key that is not stored locally is neither removed nor sent, so the server is not
            // asked to delete keys this client does not know about.
            if (!Player.p_Othe_Statistic_Dic.ContainsKey(key))
            {
                return;
            }

            Player.p_Othe_Statistic_Dic.Remove(key);

            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, -1 },
                { 2, key} };
            Connector.Sender(5, dictionary, true);
        }

        // получаем инфо об игроке
        public static void getOtherPlayerData(int player_id)
        {
            // Operation code 32 with the GET_PLAYER_DATA subcommand. This differs from
            // GetOtherPlayerData, which uses code 6 and checks the connection first.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, GET_OTHER_PLAYER_DATA.GET_PLAYER_DATA },
                { 2, player_id} };
            Connector.Sender(32, dictionary, true);
        }

        // реакция на получение инфо об игроке
        public static void _Returned_OtherPlayerData(byte[] data)
        {

            // A payload that deserializes to null is dropped without any failure callback. Compare
            // _Returned_LoadOtherPlayerDataSuccessfully, which reports failures through the
            // receiver.
            mdl_Player_Data otherPlayer = (new mdl_Player_Data().BeckDeSerialize<mdl_Player_Data>(data)) as mdl_Player_Data;
            if (otherPlayer == null)
                return;

            PlayerReceiver.GetOtherPlayerData(otherPlayer);
        }

        // инфо о полученом обновление ключь-значения
        public static void _Returned_UpdateKeyValueStore(byte[] b)
        {
            // The payload arrives compressed and is turned back into text with StringCompressor
            // before it is split.
            string decompString = StringCompressor.DecompressString(b);
            string[] keyValues = decompString.Split('|');
            // The payload is expected as "key:value|key:value". An entry without ':' is skipped,
            // and a repeated key throws from ToDictionary. A value containing ':' is kept whole
            // after the first ':'. The whole store is replaced, not merged.
            Dictionary<string, string> dictionary = keyValues.Where(str => str.Contains(":")).ToDictionary(str => str.Split(new[] { ':' }, 2)[0], str => str.Split(new[] { ':' }, 2)[1]);
            // Example: the decompressed text "a:1|b:x:y|c" gives {a: "1", b: "x:y"}, and "c" is
            // dropped. Assigning a new dictionary swaps the reference, so code still holding the
            // old dictionary keeps the old values.
            Player.p_Othe_Statistic_Dic = dictionary;

            PlayerReceiver.KeyPairSettingUpdate();
        }

        // получить значение по ключу из хранилища ключ-значений аккаунта
        public static string GetFromKeyValueStore(string key)
        {
            // "NO KEY" is returned for a missing key, no connection and no loaded player alike, so
            // a stored value that is literally "NO KEY" cannot be told apart from these cases.
            if (!Connector.IsConnected || Player == null)
                return "NO KEY";

            return Player.p_Othe_Statistic_Dic.ContainsKey(key) ? Player.p_Othe_Statistic_Dic[key] : "NO KEY";
        }



        // Авторизация методом из социальных сетей
        public static void SetAuthenticationMethod(string aId, sAuthenticationType type, string pass = "")
        {
            // Set, Check and Get differ only in the sAuthenticationMethod value placed in key 1.
            // Only GetPlayerFromAuthenticationMethod forwards a platform; the other two send an
            // empty string.
            AuthenticationMethod(aId, sAuthenticationMethod.A_SET, type, pass, string.Empty);
        }
        public static void CheckAuthenticationMethod(string aId, sAuthenticationType type, string pass = "")
        {
            AuthenticationMethod(aId, sAuthenticationMethod.A_CHECK, type, pass, string.Empty);
        }
        public static void GetPlayerFromAuthenticationMethod(string aId, sAuthenticationType type, string pass = "", string platform = "")
        {
            AuthenticationMethod(aId, sAuthenticationMethod.A_GET, type, pass, platform);
        }

        private static void AuthenticationMethod(string fbId, sAuthenticationMethod metod, sAuthenticationType type, string pass = "", string platform = "")
        {
            // All three public entry points share operation code 16 and this key layout: method,
            // external id, type, password and platform.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, metod},
                { 2, fbId },
                { 3, type },
                { 4, pass},
                { 5, platform }};
            Connector.Sender(16, dictionary, true);
        }

        // получить список доступных для авторизации методов------------------------
        public static void GetEnableAuthenticationMethod(int pId)
        {
            // Uses the same code 16 as the social authentication requests, but key 2 holds the
            // local player id as an int where the others put the external id string.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, sAuthenticationMethod.A_GET_ALL },
                { 2, pId }};
            Connector.Sender(16, dictionary, true);
        }

        // обработчик ответов сервера по авторизации методом из соцсетей
        public static void _Returned_AuthenticationMethodReturner(sAuthenticationMethod metod, int answer, sAuthenticationType type, int retPId = -1, string retKey = "")
        {
            // The reply is forwarded unchanged. retPId -1 and an empty retKey are the defaults
            // when the server supplies neither.
            PlayerReceiver.AuthenticationMsg(metod, answer, type, retPId, retKey);
        }


        //получает статистику учета по ProgressBar style
        public static void GetSplitStatistic(int count, List<string> mask)
        {
            // With no mask, the fixed string "0000000000" is sent. Otherwise the entries are
            // joined with '|': ["a", "b"] becomes "a|b", and an empty list becomes an empty
            // string. Either way the text is compressed before it is sent.
            string orig = "0000000000";
            if (mask != null)
                orig = string.Join("|", mask.ToArray());

            Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
            {
                { 1, count },
                { 2, StringCompressor.CompressString(orig) }
            };
            Connector.Sender(19, dictionary, true);
        }

        // возвращение статистики учета по ProgressBar style
        public static void _Returned_SplitStatistic(int count, string smask, byte[] data)
        {
            // An empty payload still produces a callback, with an empty list. Positions are
            // 1-based in payload order, so three entries get pos 1, 2 and 3.
            List<mdl_Split_Statistic_Data> statistics = new List<mdl_Split_Statistic_Data>();
            if (data.Length > 0)
            {
                string[] array = StringCompressor.DecompressString(data).Split(new char[] { '|' });
                for (int i = 0; i < array.Length; i++)
                {
                    mdl_Split_Statistic_Data item = new mdl_Split_Statistic_Data();
                    item.Deserialized(array[i]);
                    item.pos = i + 1;
                    statistics.Add(item);
                }
            }
            PlayerReceiver.SplitStatisticLoad(statistics);
        }

        // запрос share-split
        public static void GetShareSplit(int count)
        {
            // GetShareSplit, SetShareSplit and HitShareSplit all use operation code 100 with
            // S_SPLIT. The SHARE_SPLIT_ACTION value in key 2 tells them apart, and key 3 carries a
            // count for the query and a split id for the other two.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, SHARE.S_SPLIT},
                { 2, SHARE_SPLIT_ACTION.IS_GET},
                { 3, count }};
            Connector.Sender(100, dictionary, true);
        }

        // подготовка данных об share-split сollects
        public static void _Returned_ShareSplit(bool isEnable, string date)
        {
            // When disabled, the receiver gets an empty list. When enabled, the string is read as
            // ';'-separated ints, so "4;7;12" gives [4, 7, 12]. An empty string or a trailing ';'
            // makes int.Parse throw, and the receiver is then not called.
            List<int> splitID = new List<int>();
            if (isEnable)
            {
                splitID = date.Split(';')
                     .Select(int.Parse).ToList();
            }

            PlayerReceiver.SplitShareLoad(isEnable, splitID);
        }

        // ставим/выставляем результат в share-split
        public static void SetShareSplit(int splitId)
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, SHARE.S_SPLIT},
                { 2, SHARE_SPLIT_ACTION.IS_SET},
                { 3, splitId }};
            Connector.Sender(100, dictionary, true);
        }

        // реагируем на нажатие кнопки поделиться в сплите
        public static void HitShareSplit(int splitId)
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, SHARE.S_SPLIT},
                { 2, SHARE_SPLIT_ACTION.IS_HIT},
                { 3, splitId }};
            Connector.Sender(100, dictionary, true);
        }

        // отправляем список друзей из Facebook на сервер
        internal static void SendFriends(List<string> fbFriendList)
        {
            // An empty list is sent as a compressed empty string; otherwise the ids are joined
            // with '|', so ["11", "22"] becomes "11|22" before compression.
            string sendFriends = string.Empty;
            if (fbFriendList.Count > 0)
            {
                sendFriends = string.Join("|", fbFriendList.ToArray());
            }
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
            { 1, FriendsWorkType.SEND_FRIEND_LIST },
            { 2, Utils.StringCompressor.CompressString(sendFriends) }};
            Connector.Sender(9, dictionary, true);
        }

        // обновление баланса аккаунта ------------------------------------
        internal static void _Returned_BalanceWork(PlayerBalance typeTrans, float curentBalance, int curentTrans, float curentBalance1)
        {
            // The changed currency is judged only by comparing the coin balance exactly. With 100
            // coins stored, a reply of 100 coins is labelled CHIPS even if the chips did not
            // change, and a reply of 120 coins is labelled COINS even if the chips changed too.
            // Both balances are then overwritten regardless.
            BalanceType typeBalance;
            if (Player.p_Balance != curentBalance)
            {
                typeBalance = BalanceType.COINS;
            }
            else
            {
                typeBalance = BalanceType.CHIPS;
            }
            Player.p_Balance = curentBalance;
            Player.p_Balance1 = curentBalance1;
            PlayerReceiver.PlayerBalanceCheng(typeTrans, curentTrans, typeBalance);
            Loger.Log("Balance chengh " + typeTrans);
        }

        // Получить все предметы из инвентаря (где есть наборы пакетов)
        public static List<int> GetItemsInInventary()
        {
            // Returns null, not an empty list, when the player is not authorized, so callers must
            // tell the two apart.
            if (!isPlayerAuthorized)
            {
                return null;
            }

            List<int> itemList = new List<int>();

            // The "inventary" entry is read as ';'-separated ids, and pieces that do not parse are
            // skipped: "12;x;40" gives [12, 40]. A missing key yields "NO KEY", which gives an
            // empty list.
            string str = PlayerManager.GetFromKeyValueStore("inventary");
            string[] subStr = str.Split(';');
            foreach (var item in subStr)
            {
                if (int.TryParse(item, out int shopItemID))
                {
                    itemList.Add(shopItemID);
                }
            }
            return itemList;
        }

        // получаем сообщение от сервера - услуга скоро закончится 
        public static void _Returned_ServiceCardExpire()
        {
            // Sets the record's end_card_notice_flag before the receiver is told, so a handler can
            // already read the flag.
            Player.end_card_notice_flag = true;
            PlayerReceiver.ServiceCardExpireSoon();
        }

        // получаем сообщение от сервера - выдача голд-карты с 3 уровня
        public static void _Returned_GiveGoldDayCardOnThirdLevel(int gold_card_shop_item_id)
        {
            // The receiver is called without arguments, so the shop item id is not passed on.
            PlayerReceiver.GiveGoldDayCardOnThirdLevel();
        }

        // проверка состояния комнат
        public static void GetRoomState()
        {
            // Operation code 17 with a constant 0 in key 1; nothing local changes here.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, 0 } };
            Connector.Sender(17, dictionary, true);
        }

        // регистрация ID плафтормы------------------------------------
        public static void RegistrPlayerPlatformId(Validation_Platform platform, string id)
        {
            // Shares operation code 21 with the message-setting requests and is marked by
            // MGW_SET_PLATFORM_ID in key 1. Nothing is sent while disconnected.
            if (!Connector.IsConnected)
            {
                return;
            }

            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, MSG_GAME_WORK.MGW_SET_PLATFORM_ID },
                { 2, platform },
                { 3, id} };
            Connector.Sender(21, dictionary, true);
        }

        // реакция на успешную регистрацию ID плафтормы------------------------------------
        internal static void _Returned_RegistrPlayerPlatformId(Validation_Platform platform, string id)
        {
            // Only iOS and Android ids are stored. Any other platform leaves the record unchanged
            // but still triggers SetPlatformIdComplit.
            switch (platform)
            {
                case Validation_Platform.OS_IOS: Player.p_IosID = id; break;
                case Validation_Platform.OS_ANDROID: Player.p_GoogleID = id; break;
            }

            PlayerReceiver.SetPlatformIdComplit();
        }

        // регистрация тоекна IOS------------------------------------
        public static void SendIOSToken(string token)
        {
            // iOS and Android tokens and GetPlayerStatus all use operation code 20, told apart by
            // the OTHER_SENDER_INDEX value in key 1.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, OTHER_SENDER_INDEX.OSI_IOS_TOKEN },
                { 2, token} };
            Connector.Sender(20, dictionary, true);
        }
        // регистрация тоекна Android------------------------------------
        public static void SendAndroidToken(string token)
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, OTHER_SENDER_INDEX.OSI_ANDROID_TOKEN },
                { 2, token} };
            Connector.Sender(20, dictionary, true);
        }

        //------------------------------------проверка авторизации игрока - фриенда
        public static void GetPlayerStatus(int pId)
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, OTHER_SENDER_INDEX.GET_PLAYER_STATUS},
                { 2, pId} };
            Connector.Sender(20, dictionary, true);
        }

        // получить обновление статистики---------------------------
        public static void _Returned_SetUpdateStatistic(byte[] data)
        {
            // The compressed payload is parsed by DicToStr.StrIntDic and replaces the whole
            // statistic dictionary rather than merging into it.
            Dictionary<string, int> dictionary = DicToStr.StrIntDic(StringCompressor.DecompressString(data));
            Player.p_Statistic.p_Statistic_Dic = dictionary;
            Debug.Log((object)("STATISTIC LOAD OK " + Player.p_Statistic.p_Statistic_Dic["gamesPlayed"]));
        }

        // получить список последних игр
        public static void GetGamesResults()
        {
            // Operation code 10 with G_GAME_RESOULT. The list comes back through
            // _Returned_GetGameResoults and is not stored in the record.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, Game_Code.G_GAME_RESOULT } };
            Connector.Sender(10, dictionary, true);
        }

        // вернуть список последних игр
        internal static void _Returned_GetGameResoults(byte[] date)
        {
            // A null payload is ignored without any callback; otherwise the bytes are read as a
            // FastSerialize list of game results.
            if (date == null)
                return;

            List<mdl_GameResult> data = FastSerialize.DeSerializeList<mdl_GameResult>(date);
            PlayerReceiver.GameResoult(data);
        }

        // реакция на сообщение сервера - обновление опыта и уровня
        public static void _Returned_GetExperience(PlayerExperience transaction_type, int current_exp, int count, bool isLevel, int newLevel, int lowExpForLvl, int highExpForLvl, float statPoints)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            // The stored experience is the reply's base plus the gain: current_exp 450 with count
            // 50 stores 500. The level and bounds are written whether or not isLevel is set;
            // isLevel only reaches the receiver.
            Player.cur_experience = current_exp + count;
            Player.cur_level = newLevel;
            Player.cur_level_exp = lowExpForLvl;
            Player.next_level_exp = highExpForLvl;
            Player.p_StatPoints = statPoints;
            PlayerReceiver.UpdatePlayerExperience(isLevel, count);
        }

        // запрос на повышением статистических параметров юзерa
        public static void increaseStat(PlayerStatAction psAction, float str, float spd, float smrt)
        {
            // Sends the action and the three deltas with operation code 29. Local stats and points
            // stay unchanged until _Returned_StatsResult applies the answer.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
                    {
                        {
                            1,
                             psAction
                        },
                        {
                            2,
                            str
                        },
                        {
                             3,
                              spd
                        },
                        {
                              4,
                               smrt
                        }
                    };
            Connector.Sender(29, dictionary, true);
        }

        // реакция на сообщение сервера - ответ на сообщения о  повышении статистических параметров юзерa
        public static void _Returned_StatsResult(PlayerStatAction psAction, float str, float spd, float smrt)
        {
            if (!Connector.IsConnected || Player == null)
            {
                return;
            }

            // The cost is the sum of the three deltas and is applied only if enough points remain.
            // With 5 points, deltas 2, 1 and 1 cost 4 and leave 1, while deltas 3, 2 and 1 cost 6
            // and change nothing, with no notice. Negative deltas give a negative cost that always
            // passes: -2, 0, 0 on 5 points leaves 7.
            if ((psAction == PlayerStatAction.PS_ADD) || (psAction == PlayerStatAction.PS_REMOVE))
            {
                float p_StatPoints = str + spd + smrt;
                if (Player.p_StatPoints >= p_StatPoints)
                {
                    Player.p_Strength += str;
                    Player.p_Speed += spd;
                    Player.p_Smartness += smrt;
                    Player.p_StatPoints -= p_StatPoints;
                    PlayerReceiver.UpdatePlayerStats();
                }
            }
        }

        // реакция на сообщение сервера - обновление персонального промокода 
        public static void _Returned_UpdatePersonalPromo(string new_promo_code)
        {
            // The promo is stored without a receiver notice, so the promocode getter shows it only
            // when next read.
            if (!Connector.IsConnected || Player == null)
                return;

            Debug.LogError("_Returned_UpdatePersonalPromo with new promo: " + new_promo_code);
            Player.promo = new_promo_code;
        }

        // реакция на сообщение сервера - обновление статус платежей 
        public static void _Returned_UpdatePaymentData(float paymentData)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            Debug.LogError("_Returned_UpdatePaymentData with new data: " + paymentData);
            Player.payment_data = paymentData;
            PaymentDataUpdated(Player.payment_data);
        }

        // реакция на сообщение сервера - обновление отложенных данных
        public static void _Returned_StashedUpdate(PlayerStashed psAction, float coins = 0.0f, float chips = 0.0f, byte[] stfr = null)
        {
            // The friend list is deserialized before the action is checked; with no bytes it is an
            // empty list. Each UPDATE action and its CLEAR counterpart share a branch and store
            // whatever values arrive, so a CLEAR with the default arguments stores 0, 0 and an
            // empty list. Actions matching none of the three pairs change nothing.
            if (!Connector.IsConnected || Player == null)
                return;

            List<int> curfrienslist = new List<int>();
            if (stfr != null)
                curfrienslist = FastSerialize.DeSerialize<List<int>>(stfr) as List<int>;

            // Balance-only actions leave the stashed friend list untouched.
            if (psAction == PlayerStashed.UPDATE_BALANCE || psAction == PlayerStashed.CLEAR_BALANCE)
            {
                Debug.LogError("_Returned_StashedBalanceUpdate " + coins + " / " + chips);

                Player.stashed_coins = coins; ;
                Player.stashed_chips = chips;
                PlayerReceiver.UpdateStashedBalance(coins, chips);
            }

            else if (psAction == PlayerStashed.UPDATE_FRIENDS || psAction == PlayerStashed.CLEAR_FRIENDS)
            {
                Debug.LogError("_Returned_StashedFriendsUpdate " + string.Join(",", curfrienslist.Select(x => x.ToString()).ToArray()));

                Player.stashed_friends_list = curfrienslist;
                PlayerReceiver.UpdateStashedFriends(curfrienslist);
            }

            else if (psAction == PlayerStashed.UPDATE_ALL || psAction == PlayerStashed.CLEAR_ALL)
            {
                Debug.LogError("_Returned_StashedDataUpdate " + coins + " / " + chips + "/" + string.Join(",", curfrienslist.Select(x => x.ToString()).ToArray()));

                Player.stashed_coins = coins; ;
                Player.stashed_chips = chips;
                Player.stashed_friends_list = curfrienslist;
                PlayerReceiver.UpdateStashedData(coins, chips, curfrienslist);
            }
        }

        // реакция на сообщение сервера - обновление текущих параметров игрока
        public static void _Returned_CurStatsUpdate(float strength, float speed, float smartness)
        {
            if (!Connector.IsConnected || Player == null)
                return;

            // All three current values are overwritten together from the reply; nothing is added
            // to the previous values.
            Player.currentStrength = strength;
            Player.currentSpeed = speed;
            Player.currentSmartness = smartness;
            PlayerReceiver.UpdatePlayerStats();
        }

        // реакция на сообщение сервера - обновление стат-поинтов 
        public static void _Returned_StatPointUpdate(float points)
        {
            if (!Connector.IsConnected || Player == null)
                return;
            // Overwrites the points outright, unlike _Returned_StatsResult, which subtracts a cost
            // from them.
            Player.p_StatPoints = points;
            PlayerReceiver.UpdatePlayerStats();
        }

        // реакция на сообщение сервера - ответ на запрос полной информации о статистики в комнатах 
        public static void _Returned_RoomStat(byte[] data)
        {
            // A payload that deserializes to null is ignored. Otherwise the indexer inserts or
            // replaces the entry for that room_id, and PlayerReceiver is told, not the
            // RoomStatsUpdate event.
            mdl_Room_Stats roomStats = (new mdl_Room_Stats().BeckDeSerialize<mdl_Room_Stats>(data)) as mdl_Room_Stats;
            if (roomStats == null)
                return;

            Player.p_Room_Stats[roomStats.room_id] = roomStats;
            PlayerReceiver.UpdateRoomStats(roomStats.room_id);
        }

        // выход игрока из игры
        public static void finalyLeaveGame()
        {
            // Only sends FinalyLeaveGame with operation code 39; the record, the cache and
            // _playerAuthorized are left as they are.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, GlobalPlayerAction.FinalyLeaveGame }};
            Connector.Sender(39, dictionary, true);

        }

        // получем ответ от сервера о ежедневном бонусе
        // доступен ли бонус - мессаге 
        public static void _Returned_DailyRewardStatus(DAILY_REWARD_CODE dr, int reward_id)
        {
            // Only the available and taken-successfully codes reach the receiver; any other
            // DAILY_REWARD_CODE is ignored here.
            if (dr == DAILY_REWARD_CODE.DAILY_REWARD_AVAILABLE)
            {
                PlayerReceiver.UpdateDailyRewardAwailableStatus(reward_id);
            }
            else if (dr == DAILY_REWARD_CODE.PLAYER_TAKE_DAILY_REWARD_SUCCESSFULLY)
            {
                PlayerReceiver.UpdateDailyRewardReciveStatus(reward_id);
            }
        }

        // послать запрос на ежедневный бонус - мессаге сервера
        public static void TakeDailyReward(int reward_id)
        {
            // Sends the request with operation code 31; no local state changes in this method.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>() {
                { 1, DAILY_REWARD_CODE.PLAYER_WANT_TO_TAKE_DAILY_REWARD},
                { 2, reward_id}};
            Connector.Sender(31, dictionary, true);
        }



        public static void CleanStashedBalance()
        {
            Debug.LogError("Send CleanStashedBalance");
            // CleanStashedBalance, CleanStashedFriends and CleanStashedData all use operation code
            // 38 with the matching CLEAR action. The local stashed values stay unchanged until
            // _Returned_StashedUpdate stores what the server sends back.
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
            {
                { 1, PlayerStashed.CLEAR_BALANCE },
            };
            Connector.Sender(38, dictionary, true);
        }

        public static void CleanStashedFriends()
        {
            Debug.LogError("Send CleanStashedBalance");
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
            {
                { 1, PlayerStashed.CLEAR_FRIENDS },
            };
            Connector.Sender(38, dictionary, true);
        }

        public static void CleanStashedData()
        {
            Debug.LogError("Send CleanStashedBalance");
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>()
            {
                { 1, PlayerStashed.CLEAR_ALL },
            };
            Connector.Sender(38, dictionary, true);
        }
    }
}
