/*
 * Oil pattern description: short and long names, description text, length, volume and a list of
 * linked int ids.
 */
using System.Collections.Generic;
using FSerialize;

namespace Models {
    public class mdl_OilMap : FSerializeModel {
        public string name;
        public float lenght;

        public string longOilName;
        public string oilDescription;
        public float volume;
        public List<int> dlc_link = new List<int>();
    }
}
