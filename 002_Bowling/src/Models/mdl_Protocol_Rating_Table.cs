using System;
using System.Collections.Generic;
using FSerialize;

namespace Models {
    /// <summary>
    /// Rating table for one challenge, plus the current player's best scores.
    /// </summary>
    [Serializable]
    public class mdl_Protocol_Rating_Table : FSerializeModel {
        // id of the challenge
        public long challenge_id;
        // rating table data
        public List<mdl_Protocol_Rating_Rank> ranks;

        public int[] currentPlayerBestScores;
    }
}
