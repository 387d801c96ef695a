/*
 * Serializable extra player data holding a split money games counter.
 */
using FSerialize;

namespace Models {
    public class mdl_Player_Other : FSerializeModel {
        public int split_money_games_count;
    }
}
