/*
 * Global static map of achievement data by int id, created empty when the type is initialized.
 */
using System.Collections.Generic;

namespace Parser {
    public class AchievementParser {
        public static Dictionary<int, Models.mdl_Achievement_Date> AchievementsDateDic = new Dictionary<int, Models.mdl_Achievement_Date>();
    }
}
