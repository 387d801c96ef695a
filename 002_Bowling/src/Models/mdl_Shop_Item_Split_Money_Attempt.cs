/*
 * A shop entry whose add_count sets how many attempts it adds.
 */
using FSerialize;


namespace Models
{
    public class mdl_Shop_Item_Split_Money_Attempt : mdl_Shop_Item
    {
        // attempts increment count
        public int add_count;

    }
}
