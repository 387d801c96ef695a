/*
 * Serializable reward set for one place in a challenge rating table: the place number and its
 * reward list.
 */
using System;
using System.Collections.Generic;
using FSerialize;

namespace Models {
    [Serializable]
    public class mdl_Procotol_Challenge_Place_Reward : FSerializeModel {
        public uint place;
        public List<mdl_Procotol_Challenge_Reward> rewards;
    }
}
