using System;
using System.Globalization;

namespace Models
{
    /// <summary>
    /// Приглашение в игру
    /// </summary>
    public class mdl_Invite_To_Game
    {
        

        #region Serialized

        /// <summary>
        /// id игрока, который пригласил
        /// </summary>
        public int from_id;

        /// <summary>
        /// id of the player to whom you sent an invitation
        /// </summary>
        public int to_id;

        /// <summary>
        /// Room ID
        /// </summary>
        public int room_id;

        /// <summary>
        /// date of invitation
        /// </summary>
        public string date;

        /// <summary>
        /// Статус приглашения
        /// </summary>
        public int status;
        /// <summary>
        /// Имена игроков
        /// </summary>
        public string from_name;
        public string to_name;

        /// <summary>
        /// Тип уведомления о приглашении
        /// </summary>
        public Invite_Notyfy_Type play_status;
		/// <summary>
		/// Bet
		/// </summary>
		public int bet;

        #endregion Serialized

        #region Constructors

        public mdl_Invite_To_Game()
        {
        }

        /// <summary>
        /// Creates a new invitation with status 0.
        /// </summary>
        public mdl_Invite_To_Game(int fid, int tid, int rid,string fname,string tname,int tbet)
        {
            from_id = fid;
            to_id = tid;
            room_id = rid;
                // Date is the device's local time, written with the invariant culture.
                date = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                status = 0;
                from_name = fname;
                to_name = tname;
			    bet = tbet;
        }
        #endregion
    }
}
