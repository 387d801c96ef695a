/*
 * An owned rack-spot item that carries a count of rack spots.
 */
using FSerialize;

namespace Models
{
    public class mdl_Item_RackSpot : mdl_Item
    {
        public uint rackSpotsCount;

        public mdl_Item_RackSpot()
        {

        }

        public mdl_Item_RackSpot(uint rackspots)
        {
            rackSpotsCount = rackspots;
        }
    }
}
