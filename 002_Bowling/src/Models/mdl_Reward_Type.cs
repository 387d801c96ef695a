/*
 * A reward kind and its int value, both with protected setters.
 */
using FSerialize;

namespace Models {
    public class mdl_Reward_Type {

        public RewardType type { get; protected set; }
        public int reward_value { get; protected set; }

    }
}
