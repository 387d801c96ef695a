/*
 * Serializable single challenge reward: a reward kind and its numeric value.
 */
using System;
using FSerialize;

namespace Models {
    [Serializable]
    public class mdl_Procotol_Challenge_Reward : FSerializeModel {
        public ChallengeRewardType reward_type;
        public long reward_value;
    }
}
