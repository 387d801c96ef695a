/*
 * One leaderboard row with player id, alias, rank, score value and average. One constructor takes
 * the values directly; the other parses a comma-separated string and fills the friend flag from
 * FriendsManager. IsExist reports whether the row holds usable data.
 */
using System;
using FSerialize;
using Managers;

namespace Models {
    public class mdl_Leaderboard {

        /// <summary>
        /// Starts true and is cleared only by Deserialized, for empty input or a zero value.
        /// </summary>
        bool isEnable = true;

        public int lb_playerId;
        public bool lb_isFriend;
        public string lb_alias;
        public int lb_rank;
        public int lb_value;
        public int lb_averadge;

        #region Constructor

        /// <summary>
        /// Used for local
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="n">N.</param>
        /// <param name="r">Rank.</param>
        /// <param name="v">V.</param>
        public mdl_Leaderboard(int id, string n, int r, int v, int a) {
            this.lb_playerId = id;
            this.lb_alias = n;
            this.lb_rank = r;
            this.lb_value = v;
            this.lb_averadge = a;
        }

        /// <summary>
        /// USED for protocol
        /// </summary>
        /// <param name="data">Data.</param>
        public mdl_Leaderboard(string data, int rank) {

            Deserialized(data, rank);

        }

        #endregion

        #region Property

        public bool IsExist {
            get {
                return isEnable;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Writes five comma-separated fields in the order id, alias, rank, value, average.
        /// </summary>
        public string SerializedToString() {
            return this.lb_playerId + "," + this.lb_alias + "," + this.lb_rank + "," + this.lb_value + "," + this.lb_averadge;
        }

        /// <summary>
        /// Only the empty string counts as missing. Fields are read only when the split yields
        /// exactly four parts, taken as id, alias, value, average, with rank coming from the
        /// argument; "7,x,120,95" gives id 7, value 120, average 95. From the string constructor
        /// any other part count leaves lb_value at 0, so the row is marked as not existing.
        /// </summary>
        public void Deserialized(string data, int rank) {

            if (data != string.Empty) {
                string[] d = data.Split(new char[] { ',' });
                if (d.Length == 4) {
                    this.lb_playerId = int.Parse(d[0]);
                    this.lb_alias = d[1];
                    this.lb_rank = rank;
                    this.lb_value = int.Parse(d[2]);
                    this.lb_averadge = int.Parse(d[3]);
                    this.lb_isFriend = Managers.FriendsManager.IsFriends(this.lb_playerId);
                }
                if (this.lb_value == 0) {
                    isEnable = false;
                }
            } else {
                isEnable = false;
            }

        }

        #endregion

    }
}
