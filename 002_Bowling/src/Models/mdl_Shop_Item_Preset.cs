using FSerialize;

namespace Models
{
    /// <summary>
    /// Модель пресета в магазине
    /// </summary>
    public class mdl_Shop_Item_Preset : mdl_Shop_Item
    {      
        /// <summary>
        /// Preset in the shop; adds nothing to mdl_Shop_Item.
        /// </summary>
        public mdl_Shop_Item_Preset() { }
    }
}
