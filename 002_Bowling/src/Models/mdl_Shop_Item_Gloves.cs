using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель перчаток в магазине
    /// </summary>
    public class mdl_Shop_Item_Gloves : mdl_Shop_Item
    {
        /// <summary>
        /// Ловкость
        /// </summary>
        public float smartness;

        /// <summary>
        /// Скорость
        /// </summary>
        public float speed;

        /// <summary>
        /// Сила
        /// </summary>
        public float strength;

        /// <summary>
        /// Gloves in the shop, with agility, speed and strength.
        /// </summary>
        public mdl_Shop_Item_Gloves() { }
    }
}
