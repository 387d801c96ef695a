using FSerialize;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Модель списка друзей и заявок в друзья
    /// </summary>
    public class mdl_Dic_Friends : FSerializeModel
    {
        #region Serialized

        /// <summary>
        /// friend list
        /// </summary>
        public Dictionary<int, mdl_Friend_Data> mdl_fr_list = new Dictionary<int, mdl_Friend_Data>();

        /// <summary>
        ///  Заявки в друзья от меня
        /// </summary>
        public Dictionary<int, mdl_Request_To_Friend> from_me_request_list = new Dictionary<int, mdl_Request_To_Friend>();

        /// <summary>
        ///  Заявки в друзья мне
        /// </summary>
        public Dictionary<int, mdl_Request_To_Friend> to_me_request_list = new Dictionary<int, mdl_Request_To_Friend>();

        #endregion Serialized

        #region Constructors

        /// <summary>
        /// basic constructor
        /// </summary>
        public mdl_Dic_Friends()
        {
            // Replaces the dictionaries made by the field initializers with new empty ones.
            Initialization();
        }

        /// <summary>
        /// id and name are not stored.
        /// </summary>
        public mdl_Dic_Friends(int id, string name)
        {
            Initialization();
        }

        #endregion Constructors

        public void Initialization()
        {
            mdl_fr_list = new Dictionary<int, mdl_Friend_Data>();
            from_me_request_list = new Dictionary<int, mdl_Request_To_Friend>();
            to_me_request_list = new Dictionary<int, mdl_Request_To_Friend>();
        }
    }
}
