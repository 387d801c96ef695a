/*
 * The player's profile and progress record: identity and account fields, balances and stashed
 * amounts, level and skill stats, friends, achievements, per-room game counts, nested statistics
 * and message settings. Initialization creates the friend list and three dictionaries; the nested
 * objects p_Statistic, p_Other and player_msg_setting are not created here and must be assigned
 * before use. GetAllAchievement fills the achievement map from the configured set.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using FSerialize;
using Managers;

namespace Models {
    
    public class mdl_Player_Data : FSerializeModel {
        
        public int p_ID;
        public int p_Level;
        public string p_Alias;
        public string p_Email;
        public string p_Pass;
        public float p_Balance;
        public float p_Balance1;
        public string p_Avatar;
        public float stashed_coins;
        public float stashed_chips;
        public float stashed_chips_for_each_friend;
        public float stashed_coins_for_each_friend;
        public string p_Country;
        public string p_City;
        public bool isBot;
        public bool isTutorialComplete;
        public bool isBotsOn;

        public string country_code;
        public string fb_friends_checksum;

        public GENDER gender;
        public string p_GoogleID;
        public string p_IosID;

        /// <summary>
        /// Also recreated by Initialization; stashed_friends_list is set only by its initializer
        /// here.
        /// </summary>
        public List<int> p_Friends_List = new List<int>();
        public List<int> stashed_friends_list = new List<int>();

        public int cur_level, cur_experience, cur_level_exp, next_level_exp;
        public float p_Strength;
        public float p_Speed;
        public float p_Smartness;
        public float p_StatPoints;
        public float currentStrength;
        public float currentSpeed;
        public float currentSmartness;

        public float payment_data;
       
        public string promo;

        public mdl_Player_Statistic p_Statistic;
        public Dictionary<string, string> p_Othe_Statistic_Dic;
        
        public mdl_Player_Other p_Other;

        public Dictionary<int, mdl_Achievement> p_Achiv_List;
        public Dictionary<int, mdl_Room_Stats> p_Room_Stats;

        public bool end_card_notice_flag;

        /// <summary>
        /// Reads through p_Other, so it throws NullReferenceException while p_Other is null.
        /// </summary>
        public int _Split_Game_Count {
            get {
                return this.p_Other.split_money_games_count;
            }
        }

        public mdl_Messenger_Player_Setting player_msg_setting;

        public bool isDebug;

        #region Constructors

        public mdl_Player_Data() {
            Initialization();
        }
        
        public mdl_Player_Data(string data) {
            Initialization();
            if (player_msg_setting != null)
                Loger.Log(player_msg_setting.MSG_SET.Length.ToString());
        }

        /// <summary>
        /// Replaces these four collections with empty ones, discarding previous contents; scalar
        /// fields and the nested objects are left as they are.
        /// </summary>
        public void Initialization() {
            this.p_Friends_List = new List<int>();
            this.p_Othe_Statistic_Dic = new Dictionary<string, string>();
            this.p_Achiv_List = new Dictionary<int, mdl_Achievement>();
            this.p_Room_Stats = new Dictionary<int, mdl_Room_Stats>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a fresh mdl_Achievement for each key in ConfigManager.AchievementsData that
        /// p_Achiv_List lacks and leaves existing entries untouched, so a repeated call adds
        /// nothing new. The filter is lazy and runs while the loop adds entries, which works
        /// because it enumerates the config data, not p_Achiv_List.
        /// </summary>
        public void GetAllAchievement() {
            var achievementsNotIn = ConfigManager.AchievementsData.Where(
                ach => !this.p_Achiv_List.ContainsKey(ach.Key)
                );

            foreach (var ach in achievementsNotIn) {
                this.p_Achiv_List.Add(ach.Key, new mdl_Achievement(ach.Key));
            }
        }

        #endregion

    }

    
}
