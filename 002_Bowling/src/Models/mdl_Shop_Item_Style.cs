using FSerialize;

namespace Models
{
    /// <summary>
    /// Модель стиля в магазине
    /// </summary>
	public class mdl_Shop_Item_Style : mdl_Shop_Item
    {
        /// <summary>
        /// Config параметры
		/// </summary>
		public float axisTilt;
		public float axisRotation;
		public float RPM; 

		/// <summary>
		/// Параметры минимального значения параметра, при котором будет запуск предмета стиля
		/// </summary>
		public float axisTiltMin;
		public float axisRotationMin;
		public float RPMMin;

		/// <summary>
		/// Параметры максимального значения параметра, после которого не будут повышаться config параметры
		/// </summary>
		public float axisTiltMax;
		public float axisRotationMax;
		public float RPMMax;

		/// <summary>
		/// Тип вращения шара
		/// </summary>
		public SpinType spinType;

        /// <summary>
        /// Style in the shop: roll settings with minimum and maximum bounds.
        /// </summary>
        public mdl_Shop_Item_Style() {}
    }
}
