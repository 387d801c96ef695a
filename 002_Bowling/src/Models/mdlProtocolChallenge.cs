using System;
using System.Collections.Generic;
using FSerialize;
using Managers;
using UnityEngine;
using Utils;
using Common;

namespace Models {
    /// <summary>
    /// Challenge as sent by the server. The scores array holds the player's best results.
    /// </summary>
    [Serializable]
    public class mdl_Protocol_Challenge_Data : FSerializeModel {
        // id of the challenge
        public long id;

        // start and end date of the challenge
        public DateTime start_time;
        public DateTime end_time;

        public string name;

        // room id to play this challenge
        public int room_id;

        /// <summary>
        /// Ball ids allowed in this challenge.
        /// </summary>
        public int[] balls;
        public uint buy_in_chips;

        public int tickets_count;
        public int initial_tickets_count;
        public int extra_game_price;
        public ChallengeScoreType score_type;

        // list of rewards for each place on the rating table
        public List<mdl_Procotol_Challenge_Place_Reward> rewards;

        // participants count
        public uint players;

        // has the current player joined this challenge
        public bool player_in;
        // amount of tickets current player has
        public int tickets_left;

        // best scores of current player in current challenge
        public int[] scores;

    }


    /// <summary>
    /// Replay byte stream split into packets. all_lenght is the total size and pack_count the
    /// expected number of packets in bb.
    /// </summary>
    public class mdl_Replay_Data {
        public string id;
        public int all_lenght;
        public int pack_count;
        public List<byte[]> bb;


        public mdl_Replay_Data(int al, int pc) {
            // A new replay gets a fresh unique id; the second constructor keeps an existing one.
            this.id = Guid.NewGuid().ToString();
            this.all_lenght = al;
            this.pack_count = pc;
            this.bb = new List<byte[]>();
        }

        public mdl_Replay_Data(string i, int al, int pc) {
            this.id = i;
            this.all_lenght = al;
            this.pack_count = pc;
            this.bb = new List<byte[]>();
        }
    }

    /// <summary>
    /// Tournament settings; the award arrays are read in parallel by place.
    /// </summary>
    public class mdl_Turnament_Date {
        public int id;
        public string name;
        public int p_count;
        public int game_time;
        public int bet;
        public int bet1;
        public int[] award;
        public COST_TYPE[] award_type;
        public int[] item_award;
        public int oil;
        public int type;
        public ROOM_TYPE_THROW rtt;
        public int frame_count;
        public GAME_TYPE game_type;
        public List<int> dlc_link = new List<int>();
        public bool isFoul = true;

        public mdl_Turnament_Date() { }
    }
}
