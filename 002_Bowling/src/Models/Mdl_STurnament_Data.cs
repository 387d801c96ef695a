/*
 * Data for one tournament: an int id and a Guid, the ticket pool, player count and game time
 * settings, int lists of players and their results, and maps of names and rooms keyed by int.
 */
using System;
using System.Collections.Generic;
using FSerialize;

namespace Models {
    public class Mdl_STurnament_Data : FSerializeModel {
        public int id;
        public Guid g_id;

        /// <summary>
        /// Ticket Pool
        /// </summary>
        public int all_bet;

        /// <summary>
        /// Players / Game Time
        /// </summary>
        public int tur_player_count = 8;
        /// <summary>
        /// Defaults are 8 players and a game time of 20 unless another value is assigned.
        /// </summary>
        public int tur_game_time = 20;

        public List<int> turnament_player;
        public List<int> turnament_average;

        public List<int> turnament_played_games;
        public List<int> turnament_played_level;
        public List<int> turnament_played_total_score;
        public List<int> turnament_played_best_game_score;

        /// <summary>
        /// Language name and Working Room name
        /// </summary>
        public Dictionary<int, string> turnament_name;
        public Dictionary<int, mdl_ST_Room> turnament_room;

        public Mdl_STurnament_Data() {
            Initialization();
        }

        /// <summary>
        /// Creates all eight collections empty; calling it again discards their contents but leaves
        /// id, g_id, all_bet and the two settings untouched.
        /// </summary>
        public void Initialization() {
            this.turnament_room = new Dictionary<int, mdl_ST_Room>();
            this.turnament_name = new Dictionary<int, string>();
            this.turnament_average = new List<int>();
            this.turnament_player = new List<int>();
            this.turnament_played_games = new List<int>();
            this.turnament_played_level = new List<int>();
            this.turnament_played_total_score = new List<int>();
            this.turnament_played_best_game_score = new List<int>();
        }

    }
}
