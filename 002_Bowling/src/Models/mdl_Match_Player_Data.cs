using FSerialize;

using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Match state for all players: per-player stats lists, game data, room, turn, bet and scores.
    /// </summary>
    public class mdl_Match_Player_Data : FSerializeModel
    {
        /// <summary>
        /// игра с ботом
        /// </summary>
        public bool isBotGame = false;

        #region Match stats

        /// <summary>
        /// player id
        /// </summary>
        public List<int> ply_id;

        /// <summary>
        /// player name
        /// </summary>
        public List<string> ply_Alias;

        /// <summary>
        /// средний счёт игрока
        /// </summary>
        public List<int> ply_Averadge;

        public List<int> ply_Averadge10;

        /// <summary>
        /// процент побед игрока
        /// </summary>
        public List<float> ply_Winrate;

        /// <summary>
        /// количество сыгранных игр
        /// </summary>
        public List<int> played_game_count;

        public List<int> played_level;

        public List<int> played_best_game_point;
        #endregion Match stats

        #region Game data

        /// <summary>
        /// Данные по каждой игре
        /// </summary>
        public List<mdl_Game> game_data;

        /// <summary>
        /// id комнаты
        /// </summary>
        public int room_id;

        /// <summary>
        /// id игрока, чей ход
        /// </summary>
        public int curent_move_id;

        /// <summary>
        /// игра с другом
        /// </summary>
        public bool is_friend_game;

        /// <summary>
        /// ставка
        /// </summary>
        public int bet;

        public int oil;

        /// <summary>
        /// закончен ли матч
        /// </summary>
        public bool isMatchEnded;

        /// <summary>
        /// очки, набранные за всю игру
        /// </summary>
        public List<int> player_all_point;

        /// <summary>
        /// очки за конкретную игру
        /// </summary>
        public List<int> player_game_score;

        /// <summary>
        /// набранные очки во фрейме
        /// </summary>
        public List<int> playr_in_game_point;

        /// <summary>
        /// If there are several games, which one is currently played
        /// </summary>
        public int game_played;

        public List<int> player_level;

        public List<ServiceType> player_card;

        #endregion Game data

        #region Constructor

        public mdl_Match_Player_Data()
        {
            // Every list this method creates is empty after construction.
            Initialization();
        }

        /// <summary>
        /// player_level and player_card are not created here, so they stay null until UpdateUDP
        /// assigns them.
        /// </summary>
        public void Initialization()
        {
            ply_id = new List<int>();
            ply_Alias = new List<string>();
            ply_Averadge = new List<int>();
            ply_Averadge10 = new List<int>();
            ply_Winrate = new List<float>();
            played_game_count = new List<int>();
            played_level = new List<int>();
            game_data = new List<mdl_Game>();
            player_all_point = new List<int>();
            player_game_score = new List<int>();
            playr_in_game_point = new List<int>();
            played_best_game_point = new List<int>();
        }

        /// <summary>
        /// Applies a score update. game_data, room_id, curent_move_id and bet are left untouched.
        /// </summary>
        public void UpdateUDP(mdl_Match_Player_Data_UPD data)
        {
            game_played = data.game_played;
            // Each list is copied into a new List, so later changes to the update object do not
            // reach this model. A null list in data throws.
            player_all_point = new List<int>(data.player_all_point);
            player_game_score = new List<int>(data.player_game_score);
            playr_in_game_point = new List<int>(data.playr_in_game_point);
            player_level = new List<int>(data.player_level);
            player_card = new List<ServiceType>(data.player_card);
        }
        #endregion 
    }
}
