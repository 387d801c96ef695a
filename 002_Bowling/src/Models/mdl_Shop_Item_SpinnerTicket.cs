using FSerialize;
using Managers;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// Модель билета спиннера в магазине
    /// </summary>
    public class mdl_Shop_Item_SpinnerTicket : mdl_Shop_Item
    {
        /// <summary>
        /// Spinner ticket in the shop; adds no fields.
        /// </summary>
        public mdl_Shop_Item_SpinnerTicket()
        {
            Init();
        }

        private void Init()
        {
        }
    }
}
