/*
 * Serializable quest state: id, reward list, an optional cooldown time that is null when unset,
 * title and reward texts, a link string, status and a float progress.
 */
using System;
using System.Collections.Generic;
using FSerialize;
using Managers;

namespace Models {

    public class mdl_Procotol_Quest_Model : FSerializeModel {
        public int quest_id;
        public List<mdl_Reward_Data> rewards;
        public DateTime? cooldown_time;
        public string quest_title;
        public string quest_reward;
        public string reward_text;
        public string dlc_url;
        public QuestStatus quest_status;
        public float quest_progress;
    }
}
