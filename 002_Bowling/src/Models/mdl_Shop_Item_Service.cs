using FSerialize;


namespace Models
{
    /// <summary>
    /// Модель услуги в магазине
    /// </summary>
    public class mdl_Shop_Item_Service : mdl_Shop_Item
    {
        /// <summary>
        /// Тип предложения. Покупка либо подписка.
        /// </summary>
        public OfferType offerType;

/// <summary>
/// Тип услуги.
/// </summary>
public ServiceType serviceType;
		/// <summary>
		/// Values that BuyItem does not copy into mdl_Item_Service.
		/// </summary>
		public float experience_multiply;
		public float style_exp_multiply;
		public bool ball_autorecover_flag;
		public bool player_traction_flag;
		public float player_coins_multiply;
		public bool ball_setup_flag;
		public mdl_Shop_Item_Service() { 
		}
    }
}
