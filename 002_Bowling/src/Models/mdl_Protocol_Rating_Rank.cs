using System;
using FSerialize;

namespace Models {
    /// <summary>
    /// One row of a challenge rating table.
    /// </summary>
    [Serializable]
    public class mdl_Protocol_Rating_Rank : FSerializeModel {
        // position of a user at the rating talble
        public uint rank;
        // id of a user
        public int player_id;
        // his game score
        public uint score;
        // his best result in the challenge
        public uint best_of_players;
        // display alias of a player
        public string name;
        // link to his avatar
        public string avatar;
        // label player's game level
        public uint level;
    }
}
