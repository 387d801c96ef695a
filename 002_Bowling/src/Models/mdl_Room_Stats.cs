/*
 * Serializable counters of total games and wins for one room id, kept in the player's per-room
 * map; Initialization is empty.
 */
using FSerialize;

namespace Models {
    public class mdl_Room_Stats : FSerializeModel {
        public int room_id;
        public int games_total;
        public int games_win;

        #region Constructors

        public mdl_Room_Stats() {
            Initialization();
        }

        public mdl_Room_Stats(int id, int total, int win) {
            this.room_id = id;
            this.games_total = total;
            this.games_win = win;
            Initialization();
        }

        public void Initialization() {}

        #endregion
    }
}
