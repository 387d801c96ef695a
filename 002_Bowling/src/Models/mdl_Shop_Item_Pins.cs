using FSerialize;

namespace Models
{
    /// <summary>
    /// Модель кеглей в магазине
    /// </summary>
    public class mdl_Shop_Item_Pins : mdl_Shop_Item
    {
        /// <summary>
        /// Pins in the shop; adds nothing to mdl_Shop_Item.
        /// </summary>
        public mdl_Shop_Item_Pins() { }
    }
}
