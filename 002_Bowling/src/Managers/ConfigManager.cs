/*
 * Loads, caches and versions the game's server-side configurations and a few server-sent values.
 * At Init it wipes the cache once per install, then restores each cached config text from
 * PlayerPrefs so the data can be used before the server answers. On each server connection
 * GetConfClientData builds per-config ready flags and cached versions and sends the API and
 * game-type check. After _Returned_API_OK the configs are requested one at a time, and each
 * _Returned_Config reply stores or confirms one config and requests the next. CheckConfigParse
 * raises isAllConfigParse once every ready flag is set, and shop lookups read the resulting static
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using FSerialize;
using Models;
using Parser;
using UnityEngine;
using Utils;
using Common;
using Debug = UnityEngine.Debug;

namespace Managers
{
    public class ConfigManager
    {
        #region default values
        /// <summary>
        /// Defaults in use until _Returned_Server_Coefs replaces them with server values.
        /// </summary>
        public static float REPAIR_PRICE_PERCENT_GOLD = 0.005f;
        public static float REPAIR_PRICE_PERCENT = 0.02f;
        public static float COIN_TO_CHIPS = 1000f;
        public static int CLIENT_QUEST_CHECK_INTERVAL = 24;
        #endregion

        #region CONFIG LIST
        /// <summary>
        /// One flag per PARSER_WORK value, indexed by its integer value: 0 while waiting and 1 once
        /// the server has answered for that config in this session. This indexing relies on the
        /// enum values running from 0 to count minus 1.
        /// </summary>
        private static List<int> _confRedy = new List<int>();
        /// <summary>
        /// Cached version of each config, loaded from PlayerPrefs in GetConfClientData and sent by
        /// index with each config request.
        /// </summary>
        private static List<int> _confVers = new List<int>();
        #endregion

        #region  SERVER URL

        public static string SS_SERVER_URL_REPLAY;
        public static string SS_SERVER_URL_AVATAR;
        public static List<string> SS_MSG_PARAMS;
        /// <summary>
        /// Filled from the two ';'-separated halves of the fourth '|' field in _Returned_URL_Date.
        /// </summary>
        public static List<int> SMG_SPLIT_PRIZE_MONEY;
        public static List<int> SMG_SPLIT_PRIZE_MONEY1;
        #endregion

        #region CALLBACK CONFIG LIST
        public static event Action isAllConfigParse;
        public static event Action IsUrlConfigParse;
        public static event Action IsServCoefParse;
        public static event Action<int> IsConfigParseError;
        #endregion


        #region SHOP DATE
        public static List<mdl_Shop_Item> ShopItems { get; private set; }
        /// <summary>
        /// Maps a shop item id to its position in ShopItems; GetShopIndex rebuilds it whenever
        /// ShopItems is replaced.
        /// </summary>
        public static Dictionary<int, int> ShopIndex;
        #endregion

        public static Dictionary<int, mdl_Achievement_Date> AchievementsData { get; private set; }

        /// <summary>
        /// Дата карты нефти которая лежит на сервере.
        /// </summary>
        public static List<mdl_OilMap> OilMap { get; private set; }

        public static string Local { get; private set; }
        public static string SplitGameCFG { get; private set; }
        /// <summary>
        /// Guards isAllConfigParse so it fires once per loading session; GetConfClientData resets
        /// it on every server connection.
        /// </summary>
        public static bool IsAllConfigParseDone;
        /// <summary>
        /// Призы для бека
        /// </summary>
        public static List<mdl_Split_Prize> SplitPrize { get; private set; }

        /// <summary>
        /// Конфиг с вопросами для GMQ
        /// </summary>
        public static List<mdl_Question> GameQuestions { get; private set; }

        /// <summary>
        /// Order matters: the one-time wipe must run before CheckLocal and ParseInitialConfigs read
        /// the cache. Subscribing to serverConnected makes each later connection start a new
        /// loading session.
        /// </summary>
        internal static void Init()
        {
            clearConfigs();
            Connector.serverConnected += GetConfClientData;
            IsAllConfigParseDone = false;
            CheckLocal();
            ParseInitialConfigs();
        }

        /// <summary>
        /// For each PARSER_WORK value it reads the cached text under "confdata_t_{game
        /// type}_v_{config}", for example "confdata_t_2_v_3" for game type 2 and config 3. The text
        /// is deserialized into the matching static store; empty entries are skipped, and a failure
        /// in one config is logged without stopping the others.
        /// </summary>
        private static void ParseInitialConfigs()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            foreach (PARSER_WORK item in Enum.GetValues(typeof(PARSER_WORK)))
            {
                string s = PlayerPrefs.GetString("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)item, string.Empty);
                if (!string.IsNullOrEmpty(s))
                {
                    try
                    {
                        switch (item)
                        {
                            case PARSER_WORK.P_ACHIV:
                                AchievementsData = FastSerialize.DeSerializeDict<int, mdl_Achievement_Date>(s);
                                break;
                            case PARSER_WORK.P_ROOM:
                                RoomParser.room_date_dic = FastSerialize.DeSerializeDict<int, mdl_Room_Date>(s);
                                break;
                            case PARSER_WORK.P_TURN:
                                RoomParser.tur_date_dic = FastSerialize.DeSerializeDict<int, mdl_Turnament_Date>(s);
                                break;
                            case PARSER_WORK.P_SHOP:
                                ShopItems = FastSerialize.DeSerializeList<mdl_Shop_Item>(s);
                                // The index is rebuilt from the new list; a duplicate item id
                                // makes Dictionary.Add throw, and the catch below logs it.
                                GetShopIndex();
                                break;
                            case PARSER_WORK.P_OIL:
                                OilMap = FastSerialize.DeSerializeList<mdl_OilMap>(s);
                                break;
                            case PARSER_WORK.p_LOCAL:
                                Local= s;
                                break;
                            case PARSER_WORK.p_SPRIZE:
                                SplitPrize = FastSerialize.DeSerializeList<mdl_Split_Prize>(s);
                                break;
                            case PARSER_WORK.p_QUESTION:
                                GameQuestions = QuestionParser.GetQuestions(s);
                                break;
                            case PARSER_WORK.p_STYLE:
                                StyleParser.Init();
                                StyleParser.Parse(s);
                                break;
                            case PARSER_WORK.p_STATS:
                                StatsParser.Init();
                                StatsParser.Parse(s);
                                break;
                            case PARSER_WORK.P_DAILY_REWARD:
                                DailyRewardParser.daily_reward_dic = FastSerialize.DeSerializeDict<int, mdl_Daily_Reward_Data>(s);
                                break;
                            case PARSER_WORK.P_EMOJI:
                                EmojiParser.emoji = FastSerialize.DeSerializeDict<int, mdl_Emoji_Category>(s);
                                break;
                        }                      
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(string.Format("Error {0} during config parsing in param {1}", e.Message, item.ToString()));
                    }
                }
            }

            sw.Stop();
            // Elapsed time in seconds; for example, 250 ms is logged as 0.25.
            Debug.LogWarning("CONFIG LOADING TIME: " + sw.ElapsedMilliseconds * 0.001f);
        }        

        #region INITIALIZE

        /// <summary>
        /// Runs on each server connection. Both lists are rebuilt with one entry per PARSER_WORK
        /// value, all ready flags at 0 and versions read from "conf_t_{game type}_v_{i}", which
        /// default to 0 when never stored. Only then is the version check sent.
        /// </summary>
        public static void GetConfClientData()
        {
            _confRedy = new List<int>();
            _confVers = new List<int>();

            for (int i = 0; i < Enum.GetValues(typeof (PARSER_WORK)).Length; i++)
            {
                _confRedy.Add(0);
                _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + i, 0));
            }

            IsAllConfigParseDone = false;
            SendVersionApiAndGameType();
        }

        #region NEW  CONFIG MODEL

        /// <summary>
        /// When no local-text cache exists for the current game type, its stored version is set to
        /// 1. Local is then read from the cache whether or not an entry existed.
        /// </summary>
        private static void CheckLocal()
        {
            if (!PlayerPrefs.HasKey("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)PARSER_WORK.p_LOCAL))
            {    
                PlayerPrefs.SetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)PARSER_WORK.p_LOCAL, 1);
                Debug.Log("ADD LOCAL DATA FROM RESOURCES");
            }
            
            Local = PlayerPrefs.GetString("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)PARSER_WORK.p_LOCAL);
        }
       
        // "CONFIG   VERSION  TRIGGER"
        private static void SendVersionApiAndGameType()
        {
            // Operation 4 carries the request kind in key 1 for all config traffic; this request
            // adds both API versions and the game type.
            Dictionary<byte, object> sendDict = new Dictionary<byte, object>
            {
                {(byte) 1, (CONF_WORK.CW_GAME_TYPE)},
                {(byte) 2,  Connector.Client_API_Version},
                {(byte) 3,  Connector.Server_API_Version},
                {(byte) 4, Connector.curent_game_type},
            };

            Connector.Sender(4, sendDict, true);
        }

        //"LOADING  SPLIT  CONFIG"
        public static void TryGetServerCoefs()
        {
            Dictionary<byte, object> sendDict = new Dictionary<byte, object>
            {
                {(byte) 1, CONF_WORK.CW_GAME_COEF},
            };
            Connector.Sender(4, sendDict, true);
        }

        //"LOADING  AND  RELOADING CONFIGS"
        private static void TryGetServerConf(PARSER_WORK cn)
        {
            // Sends the config id with its cached version read by index from _confVers, so
            // GetConfClientData must have filled that list first or the index throws
            // ArgumentOutOfRangeException.
            Dictionary<byte, object> sendDict = new Dictionary<byte, object>
            {
                {(byte) 1, (CONF_WORK.CW_GET_CF)},
                {(byte) 2, (cn)},
                {(byte) 3, (_confVers[(int) cn])},
            };
            Connector.Sender(4, sendDict, true);
        }
       
        #endregion
            
        // STARTING "CONFIG   LOADING  SESSION"
        public static void _Returned_API_OK()
        {
            // Requests the URL data, then starts the config chain with achievements;
            // _Returned_Config requests each following config in turn.
            Dictionary<byte, object> sendDict = new Dictionary<byte, object>
            {
                {(byte) 1, CONF_WORK.CW_GET_URL},
            };
            Connector.Sender(4, sendDict, true);


            TryGetServerConf(PARSER_WORK.P_ACHIV);
        }

        /// <summary>
        /// The wipe runs only while the DO_RESET_CONFIG flag is 0 and then sets the flag to 1, so
        /// it happens once per install. It deletes both the cached text and the stored version of
        /// every config for the current game type, which forces full downloads.
        /// </summary>
        public static void clearConfigs()
        {            
            if (PlayerPrefs.GetInt("DO_RESET_CONFIG", 0) == 0)
            {
                foreach (var item in Enum.GetValues(typeof(PARSER_WORK)))
                {
                    if (PlayerPrefs.HasKey("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)item))
                    {
                        PlayerPrefs.DeleteKey("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)item);
                    }

                    if (PlayerPrefs.HasKey("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)item))
                    {
                        PlayerPrefs.DeleteKey("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)item);
                    }
                }

                PlayerPrefs.SetInt("DO_RESET_CONFIG", 1);
            }


        }

        /// <summary>
        /// Handles the server's reply for one config. With isNew true the payload is decompressed
        /// and cached with its version, then deserialized into the matching store; with isNew false
        /// the copy loaded at startup stays in use. Either way the config's ready flag is set,
        /// readiness is rechecked, and the next config in the chain is requested.
        /// </summary>
        public static void _Returned_Config(PARSER_WORK pw, int version, byte[] confData, bool isNew)
        {
            Debug.Log(pw + " " + version);
            if (isNew)
            {
                string s = StringCompressor.DecompressString(confData);// STRING OF CONFIG
                // SAVE CONFIGS IN PLAYER PREFS

                PlayerPrefs.SetString("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw, s);

                PlayerPrefs.SetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw, version);

                switch (pw)
                {
                    case PARSER_WORK.P_ACHIV:
                        AchievementsData = FastSerialize.DeSerializeDict<int, mdl_Achievement_Date>(confData);
                        // Appends to the end of _confVers, while TryGetServerConf reads by index,
                        // so requests keep using the versions loaded in GetConfClientData.
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_ROOM:
                        RoomParser.room_date_dic = FastSerialize.DeSerializeDict<int, mdl_Room_Date>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_TURN:
                        RoomParser.tur_date_dic = FastSerialize.DeSerializeDict<int, mdl_Turnament_Date>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_SHOP:
                        ShopItems = FastSerialize.DeSerializeList<mdl_Shop_Item>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        // The index must follow the new ShopItems; here a duplicate item id throws
                        // out of this method, since no catch surrounds it.
                        GetShopIndex();
                        break;

                    case PARSER_WORK.P_OIL:
                        OilMap = FastSerialize.DeSerializeList<mdl_OilMap>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_LOCAL:
                        // Local is decompressed from the bytes again, giving the same text that
                        // was just cached.
                        Local = StringCompressor.DecompressString(confData);
                        Debug.Log(Local.Length);
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_SPRIZE:
                        SplitPrize = FastSerialize.DeSerializeList<mdl_Split_Prize>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_QUESTION:
                        Debug.Log(StringCompressor.DecompressString(confData));
                        GameQuestions = QuestionParser.GetQuestions(StringCompressor.DecompressString(confData));
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_STYLE:
                        StyleParser.Init();
                        StyleParser.Parse(StringCompressor.DecompressString(confData));
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;
                    case PARSER_WORK.p_STATS:
                        StatsParser.Init();
                        StatsParser.Parse(StringCompressor.DecompressString(confData));
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));
                        _confRedy[(int)pw] = 1;
                        break;
                    case PARSER_WORK.P_DAILY_REWARD:			
                        DailyRewardParser.daily_reward_dic = FastSerialize.DeSerializeDict<int, mdl_Daily_Reward_Data>(confData);						
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));						
                        _confRedy[(int)pw] = 1;
                        // A daily-reward reply also marks the emoji config ready, so the readiness
                        // check can pass before the emoji reply arrives.
                        _confRedy[(int)PARSER_WORK.P_EMOJI] = 1;						break;
                    case PARSER_WORK.P_EMOJI:
                        EmojiParser.emoji = FastSerialize.DeSerializeDict<int, mdl_Emoji_Category>(confData);
                        _confVers.Add(PlayerPrefs.GetInt("conf_t_" + (int)Connector.curent_game_type + "_v_" + (int)pw));						
                        _confRedy[(int)pw] = 1;						break;
                }

                CheckConfigParse();
            }
            else
            {
                switch (pw)
                {
                    case PARSER_WORK.P_ACHIV:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_ROOM:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_TURN:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_SHOP:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.P_OIL:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_LOCAL:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_SPRIZE:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_QUESTION:
                        _confRedy[(int)pw] = 1;
                        break;

                    case PARSER_WORK.p_STYLE:
                        _confRedy[(int)pw] = 1;
                        break;
                    case PARSER_WORK.p_STATS:
                        _confRedy[(int)pw] = 1;
                        break;
                    case PARSER_WORK.P_DAILY_REWARD:
                        _confRedy[(int)pw] = 1;
                        _confRedy[(int)PARSER_WORK.P_EMOJI] = 1;						break;
                    case PARSER_WORK.P_EMOJI:						
                        _confRedy[(int)pw] = 1;						break;
                }

                CheckConfigParse();           
            }

            // Fixed request chain: achievements, rooms, shop, tournaments, oil map, local text,
            // split prizes, questions, styles, stats, daily rewards and emoji. Emoji requests
            // nothing further, which ends the chain.
            switch (pw)
            {
                case PARSER_WORK.P_ACHIV:
                    TryGetServerConf(PARSER_WORK.P_ROOM);
                    break;

                case PARSER_WORK.P_ROOM:
                    TryGetServerConf(PARSER_WORK.P_SHOP);
                    break;

                case PARSER_WORK.P_SHOP:
                    TryGetServerConf(PARSER_WORK.P_TURN);
                    break;

                case PARSER_WORK.P_TURN:
                    TryGetServerConf(PARSER_WORK.P_OIL);
                    break;

                case PARSER_WORK.P_OIL:
                    TryGetServerConf(PARSER_WORK.p_LOCAL);
                    break;

                case PARSER_WORK.p_LOCAL:
                    TryGetServerConf(PARSER_WORK.p_SPRIZE);
                    break;

                case PARSER_WORK.p_SPRIZE:
                    TryGetServerConf(PARSER_WORK.p_QUESTION);
                    break;

                case PARSER_WORK.p_QUESTION:
                    TryGetServerConf(PARSER_WORK.p_STYLE);
                    break;

                case PARSER_WORK.p_STYLE:
                    TryGetServerConf(PARSER_WORK.p_STATS);
                    break;
                case PARSER_WORK.p_STATS:
                    TryGetServerConf(PARSER_WORK.P_DAILY_REWARD);
                    break;
                case PARSER_WORK.P_DAILY_REWARD:
                    TryGetServerConf(PARSER_WORK.P_EMOJI);
                    break;
            }
        }

        #region ADDITIONAL CONFIG

        //GETTIMG URLS AND STRING PARAMS
        public static void _Returned_URL_Date(string date, string splitGameConfig)
        {
            // Expects at least four '|' fields: avatar URL, replay URL, comma-separated message
            // parameters, and two comma-separated integer lists joined by ';'. For example,
            // "a|r|x,y|1,2;3,4" gives SS_MSG_PARAMS [x, y], SMG_SPLIT_PRIZE_MONEY [1, 2] and
            // SMG_SPLIT_PRIZE_MONEY1 [3, 4]. A missing field or a non-integer throws and is
            // reported as IsConfigParseError(10), and fields assigned before the failure keep
            // their new values.
            try
            {
                string[] urlDate = date.Split('|');

                SS_SERVER_URL_AVATAR = urlDate[0];
                SS_SERVER_URL_REPLAY = urlDate[1];
                SS_MSG_PARAMS = urlDate[2].Split(',').Select(s => s).ToList();

                string[] TitleHolders = urlDate[3].Split(';');
                SMG_SPLIT_PRIZE_MONEY = TitleHolders[0].Split(',').Select(int.Parse).ToList();
                SMG_SPLIT_PRIZE_MONEY1 = TitleHolders[1].Split(',').Select(int.Parse).ToList();
                SplitGameCFG = splitGameConfig;

                if (IsUrlConfigParse != null)
                {
                    IsUrlConfigParse();
                }
            }
            catch
            {
                if (IsConfigParseError != null)
                {
                    IsConfigParseError(10);
                }
            }
        }

        //GETTING SERV COEFS
        public static void _Returned_Server_Coefs(string data)
        {
            // Expects '|'-separated values in this order: gold repair percent, repair percent,
            // coin-to-chips rate and quest check interval, for example "0.005|0.02|1000|24". Fewer
            // than four fields throw on indexing and are reported as IsConfigParseError(10), after
            // the earlier coefficients have already been updated.
            try
            {
                string[] coefs = data.Split('|');

                // float.Parse uses the invariant culture, so the server's dot decimals are read
                // the same on every device locale.
                REPAIR_PRICE_PERCENT_GOLD = float.Parse(coefs[0], CultureInfo.InvariantCulture);
                REPAIR_PRICE_PERCENT = float.Parse(coefs[1], CultureInfo.InvariantCulture);
                COIN_TO_CHIPS = float.Parse(coefs[2], CultureInfo.InvariantCulture);
                if (coefs[3] != null)
                {
                    CLIENT_QUEST_CHECK_INTERVAL = int.Parse(coefs[3]);
                }

                if (IsServCoefParse != null)
                {
                    IsServCoefParse();
                }

            }
            catch
            {
                if (IsConfigParseError != null)
                {
                    IsConfigParseError(10);
                }
            }           
        }

        //CONFIG  CHECK  ALL  CONFIGS ARE LOADED
        public static void CheckConfigParse()
        {
            // Logs the flags joined by dashes, such as "1-1-0-1", then returns while any config is
            // still 0.
            Loger.Log(string.Join("-", _confRedy.Select(s => s.ToString()).ToArray()));             

            if (_confRedy.Contains(0))
            {
                return;
            }

            // Runs on every call once all flags are set, including calls after the event has
            // fired; only the event itself is guarded by IsAllConfigParseDone.
            RoomParser.RoomStatInit();

            Loger.Log("ALL CONFIG SENDED " + GameQuestions.Count);
			
            if (!IsAllConfigParseDone)
            {
                IsAllConfigParseDone = true;
                if (isAllConfigParse != null)
                {
                    isAllConfigParse();
                }
            }
        }

        /// <summary>
        /// Maps itm_id to list position; for example, items with ids 7 and 9 give {7: 0, 9: 1}.
        /// </summary>
        private static void GetShopIndex()
        {
            ShopIndex = new Dictionary<int, int>();
            for (int i = 0; i < ShopItems.Count; i++)
            {
                ShopIndex.Add(ShopItems[i].itm_id,i);
            }
        }

        public static void _Returned_ReloadAllCFG(byte[] ach,byte[] room,byte[] shop)
        {
        }

        #endregion

        #endregion

        #region SHOP

        /// <summary>
        /// Returns null before the shop config is loaded; otherwise it returns the items of the
        /// given type whose ifs flag equals isForSale.
        /// </summary>
        public static List<mdl_Shop_Item> getShopItemsOfType(SHOP_ITEM_TYPE type,bool isForSale)
        {
            if (ShopItems == null)
            {
                return null;
            }

            return (from item in ShopItems where item.i_type == type select item).Where(item => item.ifs == isForSale).ToList();

        }

        /// <summary>
        /// Lists the store links of items paid with real money; ShopItems is read without a null
        /// check, so the shop config must be loaded.
        /// </summary>
        public static List<string> GetProductList()
        {
            return (from item in ShopItems where item.cost_type == COST_TYPE.CT_REAL select item.google_link).ToList();
        }

        public static mdl_Shop_Item GetShopItemByLink(string lnk)
        {
            // The comparison ignores case by upper-casing both sides; the result is null when no
            // link matches.
            return ShopItems.FirstOrDefault(item => item.google_link.ToUpper() == lnk.ToUpper());
        }

        /// <summary>
        /// Linear search by item id; it returns null both when nothing matches and when ShopItems
        /// is not loaded.
        /// </summary>
        public static mdl_Shop_Item getShopItemById(int id)
        {
            if (ShopItems != null)
            {
                foreach (mdl_Shop_Item item in ShopItems)
                {
                    if (item.itm_id == id)
                    {
                        return item;
                    }
                }
                return null;
            }
            return null;
        }

        public static void LogShopItems()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in ShopItems)
            {
                sb.AppendFormat("-{0}:{1}:{2}\n", item.itm_id, item.itm_name, item.i_type);
            }

            Logger.Global.LogInfo(sb.ToString());
        }
        #endregion


        public static string GetVector3String(Vector3[] v)
        {
            // Concatenates each vector as "(x,y,z)", so two vectors give "(1,2,3)(4,5,6)"; an
            // empty array gives an empty string.
            return v.Aggregate(string.Empty, (current, v3) => current + ("(" + v3.x + "," + v3.y + "," + v3.z + ")"));
        }
    }
}
