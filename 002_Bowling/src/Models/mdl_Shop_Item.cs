/*
 * The base shop catalogue entry, holding id, name, prices, cost type, store links, item type,
 * count and level gate. Each subclass adds its own fields for a kind of item. getDLC resolves this
 * item's dlc_link ids through the shared DLCManager.all_server_dlc table.
 */
using System.Collections.Generic;

using FSerialize;
using Managers;
using Common;

namespace Models
{
    /// <summary>
    /// Предмет в магазине
    /// </summary>
    public class mdl_Shop_Item : FSerializeModel
    {
        public int itm_id;

        public string itm_name;

        /// <summary>
        /// Цена в red
        /// </summary>
        public float cost_count_r;

        /// <summary>
        /// Цена в gold
        /// </summary>
        public float cost_count_g;
		public float cost_count_g1;

		public COST_TYPE cost_type;

        public string ios_link;
        public string google_link;
        public List<int> dlc_link = new List<int>();
        public SHOP_ITEM_TYPE i_type;
        public int count;
        public int cell_money;

        /// <summary>
        /// Walks dlc_link in order and skips ids that are not in the server table. It returns the
        /// first id whose DLC type and subtype both match, otherwise -1. With the default subtype,
        /// only entries whose subtype is DLCST_NONE can match.
        /// </summary>
        public int getDLC(DLC_TYPE type, DLC_SUB_TYPE subtype = DLC_SUB_TYPE.DLCST_NONE)
        {
            foreach (int item in dlc_link)
            {
                if (DLCManager.all_server_dlc.ContainsKey(item))
                {
                    mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[item];
                    if (dlcItem.dlc_type == type && dlcItem.dlc_sub_type == subtype)
                        return item;
                }
            }
            return -1;
        }

        public bool ifs;

        public bool allow;

        public int minLevel;

        public mdl_Shop_Item() { }
    }
}
