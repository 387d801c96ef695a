using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель монет в магазине первого типа
    /// </summary>
    public class mdl_Shop_Item_Coins1 : mdl_Shop_Item
    {
        /// <summary>
        /// Кол-во монет
        /// </summary>
        public int coins_count;
        /// <summary>
        /// Coin shop item of the first kind, with coin count and bonus.
        /// </summary>
        public int bonus;

        public mdl_Shop_Item_Coins1() { }
    }
}
