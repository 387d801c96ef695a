using FSerialize;


using UnityEngine;


namespace Models
{
    /// <summary>
    /// Модель пресета в инвентаре
    /// </summary>
    public class mdl_Item_Preset : mdl_Item
    {
        /// <summary>
        /// Roll settings stored with a preset.
        /// </summary>
        public float axisTilt;
        public float axisRotation;
        public float RPM;

        public mdl_Item_Preset() { }
    }
}
