/*
 * A shop pack that lists the shop item ids it contains, with chips, coins, a discount percent and
 * a duration in hours. Its colour channels default to 255, 250 and 100, and its subtype defaults
 * to SIMPLE.
 */
using FSerialize;

using System.Collections.Generic;
using UnityEngine;


namespace Models
{
    /// <summary>
    /// Модель набора в магазине
    /// </summary>
    public class mdl_Shop_Item_Pack : mdl_Shop_Item
    {
        public byte channelRed = 255;
        public byte channelBlue = 250;
        public byte channelGreen = 100;
        public List<int> shop_item_id;

        public float chips;
        public float coins;
		public float discountPercent;
		public float hoursLasts;
		public PackType subtype = PackType.SIMPLE;

        public mdl_Shop_Item_Pack()
        {
            Init();
        }

        private void Init()
        {            
        }
    }
}
