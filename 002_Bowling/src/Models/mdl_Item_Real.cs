using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель реального айтема в инвентаре
    /// </summary>
    public class mdl_Item_Real : mdl_Item
    {
        /// <summary>
        /// Pin code and issued flag of a real item.
        /// </summary>
        public int item_pin_code;
        public bool item_issued;

        public mdl_Item_Real()
        {
        }

        /// <summary>
        /// Купить реальный айтем
        /// </summary>
        /// <param name="msi"> Предмет с магазина</param>
        public override void BuyItem(mdl_Shop_Item msi, int ply_id)
        {
            // Only the base purchase fields are set.
            base.BuyItem(msi, ply_id);
        }

        /// <summary>
        /// Износ реального айтема
        /// </summary>
        /// <param name="is_restore_flag">Восстановить состояние</param>
        public override void WearOf(int is_restore_flag = 0)
        {
            
        }
    }
}
