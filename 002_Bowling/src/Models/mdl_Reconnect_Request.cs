/*
 * Serializable reconnect data: the room id plus the opponent's id, name, average, games played,
 * level, total score and best game points.
 */
using FSerialize;

namespace Models {
    public class mdl_Reconnect_Request : FSerializeModel {
        public int room_id;
        public int oponent_id;
        public string oponent_name;
        public int oponent_average;
        public int oponent_games_played;
        public int oponent_level;
        public int opponent_total_score;
        public int opponetn_best_game_point;
    }
}
