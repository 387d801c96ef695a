/*
 * Serializable split money statistics for a player: last level, split and level lists, throw and
 * down counts, three int-to-int counters, a mini tour win count and a win money array.
 */
using System.Collections.Generic;
using FSerialize;
using Managers;

namespace Models {
    public class mdl_Split_Money_Statistic : FSerializeModel {
        public int player_id;

        public int last_level;
        public List<int> downSplitId;
        public List<int> downAllLvl;

        public List<int> throw_count;
        public List<int> down_count;
        public Dictionary<int, int> p2p_Game_counter;
        public Dictionary<int, int> mt4_counter;
        public Dictionary<int, int> mt8_counter;

        public int mini_tour_win_count;
        public int[] win_money;

        public mdl_Split_Money_Statistic() {
            Init();
        }

        /// <summary>
        /// Creates every collection except win_money, which stays null; downAllLvl starts with five
        /// entries, the first 1 and the rest 0.
        /// </summary>
        private void Init() {
            this.p2p_Game_counter = new Dictionary<int, int>();
            this.mt4_counter = new Dictionary<int, int>();
            this.mt8_counter = new Dictionary<int, int>();
            this.throw_count = new List<int>();
            this.down_count = new List<int>();

            this.downSplitId = new List<int>();
            this.downAllLvl = new List<int>{ 1,0,0,0,0 };
        }

    }
}
