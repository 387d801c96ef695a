using FSerialize;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Score update for a match; UpdateUDP copies it into mdl_Match_Player_Data.
    /// </summary>
    public class mdl_Match_Player_Data_UPD : FSerializeModel
    {
        /// <summary>
        /// Набранные очки вообще за всю игру
        /// </summary>
        public List<int> player_all_point;

        /// <summary>
        /// Очки за конкретную игру
        /// </summary>
        public List<int> player_game_score;

        /// <summary>
        /// Набранные очки во фрейме.
        /// </summary>
        public List<int> playr_in_game_point;

        /// <summary>
        /// Уровень игрока.
        /// </summary>
        public List<int> player_level;

        public List<ServiceType> player_card;

        /// <summary>
        /// Если игр несколько, которая играется сейчас.
        /// </summary>
        public int game_played;

        public mdl_Match_Player_Data_UPD()
        {
            Initialization();
        }

        /// <summary>
        /// Allocates all five lists, so a new instance has no null list.
        /// </summary>
        public void Initialization()
        {
            player_all_point = new List<int>();
            player_game_score = new List<int>();
            playr_in_game_point = new List<int>();
            player_level = new List<int>();
            player_card = new List<ServiceType>();
        }
    }
}
