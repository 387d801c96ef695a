/*
 * Records of finished challenges: each entry has the challenge id, completion time, name, the
 * reward for the player's place and the final rating table, and an internal wrapper holds a list
 * of them.
 */
using System;
using System.Collections.Generic;
using FSerialize;

namespace Models {
    [Serializable]
    public class mdl_Protocol_Completed_Challenge : FSerializeModel {
        public long challengeID;
        public DateTime completedAt;
        public string challengeName;
        public mdl_Procotol_Challenge_Place_Reward placeReward;
        public mdl_Protocol_Rating_Table challengeRatingTable;
    }

    [Serializable]
    internal class mdl_Protocol_Completed_Challenges : FSerializeModel {
        public List<mdl_Protocol_Completed_Challenge> challenges;


    }
}
