using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель обуви в инвентаре
    /// </summary>
    public class mdl_Item_Shoes : mdl_Item
    {
        /// <summary>
        /// Shoes in the inventory.
        /// </summary>
        public mdl_Item_Shoes()
        {
        }

        /// <summary>
        /// Купить обувь
        /// </summary>
        /// <param name="msi"> Предмет с магазина</param>
        public override void BuyItem(mdl_Shop_Item msi, int ply_id = 0)
        {
            // Only the base purchase fields are set.
            base.BuyItem(msi, ply_id);
        }

        /// <summary>
        /// Износ обуви
        /// </summary>
        /// <param name="is_restore_flag">Восстановить состояние</param>
        public override void WearOf(int is_restore_flag = 0)
        {
        }
    }
}
