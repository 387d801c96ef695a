/*
 * Player score statistics kept in a string-to-int map, with two read-only shortcuts for stored
 * average values; the two subclasses add nothing.
 */
using System.Collections.Generic;
using FSerialize;
using Managers;

namespace Models {
    public class mdl_Player_Statistic : FSerializeModel {
        public Dictionary<string, int> p_Statistic_Dic;

        /// <summary>
        /// Reads the averadgeScore key; p_Statistic_Dic is not created here and must be assigned
        /// first, and a missing key throws KeyNotFoundException.
        /// </summary>
        public int Averadge {
            get {
                return this.p_Statistic_Dic["averadgeScore"];
            }
        }

        public int Averadge5 {
            get {
                return this.p_Statistic_Dic["averadgeScore5"];
            }
        }
        

    }

    public class mdl_Player_Statistic_CandlePin : mdl_Player_Statistic { }

    public class mdl_Player_Statistic_Bowling : mdl_Player_Statistic { }
}
