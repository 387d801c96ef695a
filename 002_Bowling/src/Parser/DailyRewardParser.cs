/*
 * Global static map of daily reward data by int id, created empty at type initialization.
 */
using System.Collections.Generic;

namespace Parser {
    public class DailyRewardParser {
        public static Dictionary<int, Models.mdl_Daily_Reward_Data> daily_reward_dic = new Dictionary<int, Models.mdl_Daily_Reward_Data>();
    }
}
