/*
 * A shop promo that lists the shop item ids it contains and the chips and coins it grants.
 */
using FSerialize;
using Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// Модель промо в магазине
    /// </summary>
    public class mdl_Shop_Item_Promo : mdl_Shop_Item
    {
        public List<int> shop_item_id;

        public float chips;
        public float coins;

        public mdl_Shop_Item_Promo()
        {
            Init();
        }

        private void Init()
        {
        }
    }
}
