/*
 * A shop entry for a real item, tagged with a REAL_ITEM_TYPE.
 */
using FSerialize;


namespace Models
{
    public class mdl_Shop_Item_Real : mdl_Shop_Item
    {
        public REAL_ITEM_TYPE real_item_type;
    }
}
