/*
 * Holds one player's game as an array of frames, plus a frame cursor, an end flag, a result and
 * the game type. GetFrameCount returns the public FRAME_COUNT field, which starts at 12 and can be
 * reassigned per instance.
 */
using System.Linq;

namespace Models
{
    public class mdl_Game
    {
        #region Serialized

        /// <summary>
        /// все фреймы игры
        /// </summary>
        public mdl_Frame[] frames;

        /// <summary>
        /// чей это id
        /// </summary>
        public int playerId;

        /// <summary>
        /// текущий фрейм
        /// </summary>
        public int curFrame;

        public int storedFrame;

        public int fails;

        /// <summary>
        /// закончена ли игра
        /// </summary>
        public bool endOfGame;

        #endregion Serialized

        /// <summary>
        /// FRAME COUNT
        /// </summary>
        public int FRAME_COUNT = 12;

        private int PIN_NUMBER = 10;


        public GameResult win = GameResult.DRAW;
		public int curent_result;
		public bool is_friends_game = false;
        #region Realtime connection properties
        public GAME_TYPE curent_game_type;
        public int GetFrameCount()
        {
            return FRAME_COUNT;
        }
        #endregion
        #region mdl methods
        /// <summary>
        /// Keeps overwriting with each frame whose score is not -1, so it returns the score of the
        /// last such frame in array order, or 0 if there is none. For example, frame scores 9, 20,
        /// -1, -1 give 20.
        /// </summary>
        public int GetScore()
        {
			int ply_curec=0;
			foreach (mdl_Frame item in frames.Where(t=>t.score!=-1))
            {
				ply_curec = item.score;
            }
			return ply_curec;
        }
        #endregion
    }
}
