using FSerialize;
using System;

namespace Models
{
    /// <summary>
    /// Модель промо в инвентаре
    /// </summary>
    public class mdl_Item_Promo : mdl_Item
    {
        /// <summary>
        /// когда был куплен
        /// </summary>
        public DateTime buyDate;
        /// <summary>
        /// чей предмет
        /// </summary>
        public int user_id;

        /// <summary>
        /// Promo in the inventory, with purchase date and owner.
        /// </summary>
        public mdl_Item_Promo() { }
    }
}
