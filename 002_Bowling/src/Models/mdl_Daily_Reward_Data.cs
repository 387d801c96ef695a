using FSerialize;

using Models;


namespace Models
{
    /// <summary>
    /// Модель ежедневной награды
    /// </summary>
    public class mdl_Daily_Reward_Data
    {
        #region Serialized

        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        /// day gift
        /// </summary>
        public int day;

        /// <summary>
        /// prizes
        /// </summary>
        public float price; //    coins
        /// <summary>
        /// Second prize value for the day.
        /// </summary>
        public float price1;//    coins

        #endregion Serialized

        /// <summary>
        /// basic constructor
        /// </summary>
        public mdl_Daily_Reward_Data()
        {
        }
    }
}
