using FSerialize;

namespace Models
{
    /// <summary>
    /// Shop item that grants rack spots.
    /// </summary>
    public class mdl_Shop_Item_RackSpot : mdl_Shop_Item
    {
        //number of available rack spots
        public uint rackSpotsCount;
    }
}
