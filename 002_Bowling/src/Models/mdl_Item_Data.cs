/*
 * Plain data for a shop item's id, name, two prices, cost type and store links. ToString gives,
 * for example, "Item id 5 Name Ball cost_type 1".
 */
using UnityEngine;

namespace Models
{
    public class mdl_Item_Data
    {
        #region Variables
        public int itm_id;
        public string itm_name;
        public float cost_count_r;
        public float cost_count_g;
        public byte cost_type;
        public string ios_link;
        public string google_link;
        #endregion

        public override string ToString()
        {
            return "Item id " + itm_id + " Name " + itm_name + " cost_type " + cost_type;
        }
    }
}
