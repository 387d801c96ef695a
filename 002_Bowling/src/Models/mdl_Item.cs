using FSerialize;


using UnityEngine;

namespace Models
{
    /// <summary>
    /// Предмет в инвенторе
    /// </summary>
    public class mdl_Item : FSerializeModel
    {
        #region Serialized

        /// <summary>
        /// id предмета в магазине
        /// </summary>
        public int item_id;

        /// <summary>
        /// Subclasses may add to this count on purchase.
        /// </summary>
        public int item_count;

        /// <summary>
        /// id айтема у игрока
        /// </summary>
        public int user_item_id;

        /// <summary>
        /// тип айтема
        /// </summary>
        public SHOP_ITEM_TYPE item_type;

        /// <summary>
        /// надет ли
        /// </summary>
        public bool isEquip;

        #endregion Serialized

        /// <summary>
        /// Stays -1 unless it is set elsewhere.
        /// </summary>
        public int base_ide = -1;

        /// <summary>
        /// Купить предмет
        /// </summary>
        /// <param name="msi"> Предмет с магазина</param>
        /// <param name="ply_id">Id игрока</param>
        public virtual void BuyItem(mdl_Shop_Item msi, int ply_id = 0)
        {
            // Sets the shop id, owner, type and not-equipped state. item_count and base_ide are
            // left as they were.
            item_id = msi.itm_id;
            user_item_id = ply_id;
            item_type = msi.i_type;
            isEquip = false;
        }

        /// <summary>
        /// Износ предмета
        /// </summary>
        /// <param name="is_restore_flag">Восстановить состояние</param>
        public virtual void WearOf(int is_restore_flag = 0)
        {
        }

        public virtual void CustomWearOf(int amount, int is_restore_flag = 0)
        {
        }
    }
}
