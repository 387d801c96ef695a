/*
 * An owned style item: its level, three throw-progress values, axis tilt, axis rotation, RPM, a
 * max flag and a spin type that defaults to SpinType.NONE.
 */
using FSerialize;

namespace Models
{
    /// <summary>
    /// Модель стиля в инвентаре
    /// </summary>
    public class mdl_Item_Style : mdl_Item
    {
        /// <summary>
        /// Уровень стиля.
        /// </summary>
        public int level;
        public float cur_throw;
        public float cur_throw_lvl;
        public float next_throw_lvl;
		public float axisTilt; 
		public float axisRotation;
		public float RPM;
        public bool isMax;
        public SpinType spinType = SpinType.NONE;

        public mdl_Item_Style() { }
    }
}
