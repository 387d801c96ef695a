/*
 * Serializable end-of-match summary against one opponent: the opponent's average, games, level and
 * scores, coins won, end status, message type, end date kept as a string, and a list of points.
 */
using FSerialize;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Результат матча
    /// </summary>
    public class mdl_GameResult : FSerializeModel
    {
        #region Serialized

        public int oponent_id;
        public string oponent_name;
		public int oponent_aver;
		public int oponent_played_games;
        public int oponent_level;
        public int opponent_total_score;
        public int opponent_best_game_point;
        public int win_money;

        public GR_Resoult_Status game_end_status;

        public GT_Msg_Type msg_status;

        public string end_date;
        public List<int> point = new List<int>();

        #endregion Serialized
    }
}
