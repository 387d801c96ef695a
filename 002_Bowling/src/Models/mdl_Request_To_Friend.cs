/*
 * Serializable friend request between two users, with their ids and names, a status number and a
 * card type.
 */
using FSerialize;
using Common;

namespace Models {
    public class mdl_Request_To_Friend : FSerializeModel {
        public int user_from;
        public string user_from_name;
        public int user_to;
        public string user_to_name;

        public int status;
        public CardType card_type;

        #region Constructors

        public mdl_Request_To_Friend() {
            Initialization();
        }

        /// <summary>
        /// Sets every field except card_type, which keeps its default; Initialization is empty, so
        /// calling it after the assignments changes nothing.
        /// </summary>
        public mdl_Request_To_Friend(int uf, string ufn, int ut, string utn, int st) {
            this.user_from = uf;
            this.user_from_name = ufn;
            this.user_to = ut;
            this.user_to_name = utn;
            this.status = st;
            Initialization();

        }

        public void Initialization() {}

        #endregion

    }
}
