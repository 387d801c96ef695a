/*
 * Configuration for one game room: id, name, type, bets and prize, player and frame counts, pin
 * count, game type, commission, experience for win and loss, minimum level, ordering and oil
 * settings. Field initializers supply the defaults that apply when a value is not assigned.
 */
using System.Collections.Generic;
using Common;

namespace Models {
    public class mdl_Room_Date {

        public int r_id;
        public string r_name;
        public int r_type;
        public int r_oil = 1;
        public int r_oil_indication = 1; // oil indication enable = 1 (for exmple: 1 - on, 0 - off).
        public int r_stats_appearance = 1;
        public int r_action_time = 15; // action time = seconds
        public int r_bet;
        public int r_bet1;
        public int r_prize;
        public COST_TYPE r_prize_type;
        public int r_p_count = 2; // player count in one game. For this room = 2.
        public ROOM_TYPE_THROW r_type_throw;
        /// <summary>
        /// Defaults are 13 frames for ordinary games and 12 for challenge games.
        /// </summary>
        public int r_frame_count = 13;
        public int r_challenge_frame_count = 12;
        public int r_pin_num = 10; // pin count machine
        public GAME_TYPE game_type;
        public int commission;
        public int win_exp;
        public int lose_exp;
        /// <summary>
        /// Created empty by default, while recommended_balls stays null until assigned.
        /// </summary>
        public List<int> dlc_link = new List<int>();
        public bool isFoul = true;
        public int minLevel;
        /// <summary>
        /// Defaults to -1 until an order is assigned.
        /// </summary>
        public int room_order = -1;
        public List<int> recommended_balls;
        public float oil_distance;
        public float oil_volume;
        public float oil_difficulty;

        /// <summary>
        /// Prints only id, name, type, bet and oil, not the full room.
        /// </summary>
        public override string ToString() {
            return "ID " + this.r_id + " Name " + this.r_name + " type " + this.r_type + " bet " + this.r_bet + " oil " + this.r_oil;
        }

    }
}
