/*
 * Serializable split prize definition with id, level and lists of criteria, prize ids and spin
 * types.
 */
using System.Collections.Generic;
using FSerialize;
using Managers;

namespace Models {
    public class mdl_Split_Prize : FSerializeModel {
        public int sp_id;
        public int sp_lvl;
        public List<SPLIT_GAME_PRIZE_CRITERION> sp_criterion;
        public List<int> sp_prize_id;
        public List<SpinType> sp_spin_type;

        public mdl_Split_Prize() {
            Init();
        }

        /// <summary>
        /// The constructor creates the three lists empty, so none is null after construction.
        /// </summary>
        private void Init() {
            this.sp_criterion = new List<SPLIT_GAME_PRIZE_CRITERION>();
            this.sp_prize_id = new List<int>();
            this.sp_spin_type = new List<SpinType>();
        }

    }
}
