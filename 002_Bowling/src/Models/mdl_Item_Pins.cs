using FSerialize;

namespace Models
{
    /// <summary>
    /// pin in the inventory
    /// </summary>
    public class mdl_Item_Pins : mdl_Item
    {
        /// <summary>
        /// Pins in the inventory; adds nothing to mdl_Item.
        /// </summary>
        public mdl_Item_Pins()
        {
        }
    }
}
