using FSerialize;
using System;

namespace Models
{
    /// <summary>
    /// Модель набора в инвентаре
    /// </summary>
    public class mdl_Item_Pack : mdl_Item
    {
        /// <summary>
        /// когда был куплен
        /// </summary>
        public DateTime buyDate;
        /// <summary>
        /// просматривали ли
        /// </summary>
        
        public bool viewed;
        /// <summary>
        /// чей предмет
        /// </summary>
        public int user_id;

        /// <summary>
        /// Pack in the inventory, with purchase date, viewed flag and owner.
        /// </summary>
        public mdl_Item_Pack() { }
    }
}
