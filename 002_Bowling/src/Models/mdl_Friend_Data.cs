/*
 * Serializable record of one friend: id, display name, avatar path, online status and card type.
 */
using FSerialize;
using Common;

namespace Models
{
    /// <summary>
    /// Данные друга
    /// </summary>
    public class mdl_Friend_Data : FSerializeModel
    {
        #region Serialized

        /// <summary>
        /// friend id
        /// </summary>
        public int fr_id;

        /// <summary>
        /// name friend
        /// </summary>
        public string fr_name;
        public string avatar_path;

        /// <summary>
        /// offline and online friend
        /// </summary>
        public PlayerStatus status;
        public CardType card_type;
        #endregion Serialized

        #region Constructors

        public mdl_Friend_Data()
        {
            Initialization();
        }

        public mdl_Friend_Data(int id, string name, PlayerStatus st)
        {
            fr_id = id;
            fr_name = name;
            // Only this constructor sets the avatar path, to an empty string. card_type is never
            // set by either constructor and keeps its enum default; the parameterless constructor
            // leaves every field at its default.
            avatar_path = string.Empty;
            status = st;
            Initialization();
        }
        #endregion
        public void Initialization()
        {
        }
    }
}
