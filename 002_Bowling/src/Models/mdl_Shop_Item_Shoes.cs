/*
 * A shop shoe definition with foul allowance, which defaults to 0, and strength, speed and
 * smartness stats.
 */
using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель обуви в магазине
    /// </summary>
    public class mdl_Shop_Item_Shoes : mdl_Shop_Item
    {
        public float foulAllowence = 0;
        public float strength;
        public float speed;
        public float smartness;

        public mdl_Shop_Item_Shoes() { }
    }
}
