using FSerialize;

using System;


namespace Models
{
    /// <summary>
    /// Модель услуги в инвентаре
    /// </summary>
    public class mdl_Item_Service : mdl_Item
    {
        /// <summary>
        /// Тип предложения
        /// </summary>
        public OfferType type;

        /// <summary>
        /// Тип услуги
        /// </summary>
        public ServiceType actionType;

        /// <summary>
        /// Сколько осталось, в днях
        /// </summary>
         public int countLeft;

        /// <summary>
        /// Начало предложения
        /// </summary>
        public DateTime start;

        /// <summary>
        /// Множитель опыта игрока
        /// </summary>
        public float experience_multiply;

		/// <summary>
		/// Множитель опыта стиля
		/// </summary>
		public float style_exp_multiply;

		/// <summary>
		/// Автовосстановление шара
		/// </summary>
		public bool ball_autorecover_flag;

		/// <summary>
		/// Flag copied from the service settings.
		/// </summary>
		public bool player_traction_flag;

		/// <summary>
		/// Множитель монет игрока
		/// </summary>
		public float player_coins_multiply;

		/// <summary>
		/// There is an option for advanced roll settings
		/// </summary>
		public bool ball_setup_flag;

        public mdl_Item_Service() { }
        
        /// <summary>
        /// Сколько осталось дней
        /// </summary>
        public TimeSpan getDaysLeft(bool requestNew)
        {
            // Calls GetServerDateTime first; its return value is not used here.
            if (requestNew)
            {
                SystemManager.GetServerDateTime();
            }
            // End date is start plus countLeft days, compared in UTC. The result is negative once
            // the service has expired. For example, a 7-day start 3 days ago leaves 4 days.
            return start.AddDays(countLeft).ToUniversalTime() - SystemManager.GetServerTime().ToUniversalTime();
        }

        /// <summary>
        /// Купить услугу
        /// </summary>
        /// <param name="msi"> Предмет с магазина</param>
        /// <param name="ply_id">Id игрока</param>
        public override void BuyItem(mdl_Shop_Item msi, int ply_id)
        {
            base.BuyItem(msi, ply_id);

            mdl_Shop_Item_Service sm = msi as mdl_Shop_Item_Service;
            if (sm == null)
                return;

            // Only a service shop item sets these; any other shop item stops after the base
            // fields.
            type = sm.offerType;
            actionType = sm.serviceType;
            // Adds to the existing totals, so buying the same service again extends it.
            item_count += sm.count;
            countLeft += sm.count;
        }

    }
}
