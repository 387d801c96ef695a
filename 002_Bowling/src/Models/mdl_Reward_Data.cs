/*
 * Reward entry with an id, a list of reward types, text and a link string; setters are protected,
 * so only this type or subclasses assign them.
 */
using System.Collections.Generic;

namespace Models {
    public class mdl_Reward_Data {
        public int reward_id { get; protected set; }
        public List<mdl_Reward_Type> reward { get; protected set; }
        public string reward_text { get; protected set; }
        public string dlc_url { get; protected set; }
    }
}
