using System.Collections.Generic;
using FSerialize;
using Models;

namespace Managers
{
    /// <summary>
    /// Sends the client's achievement progress and takes the server's achievement list into the
    /// loaded profile. Requests and replies go on CC_ACHIVEMENT with the ACHIVEMENT_SEND_DATA action.
    /// </summary>
    public static class AchivementManager
    {
        /// <summary>
        /// Progress is the percent of the goal (100 = done). Nothing is sent while offline.
        /// </summary>
        public static void SetAchivementsClient(int ach_id, float progress)
        {
            if (!Connector.IsConnected)
                return;

            Dictionary<byte, object> data = new Dictionary<byte, object>
            {
                { 1, ACHIVEMENT_SEND_DATA.ASD_SET_CLIENT },
                { 2, ach_id },
                { 3, progress }
            };
            Connector.Sender(OperationCodes.CC_ACHIVEMENT, data, true);
        }

        /// <summary>
        /// The payload is the player's achievements keyed by id; each replaces the profile's entry
        /// of that id, the others stay.
        /// </summary>
        public static void _Returned_SetAchivements(byte[] data)
        {
            Dictionary<int, mdl_Achievement> achivs = FastSerialize.DeSerializeDict<int, mdl_Achievement>(data);
            if (achivs == null)
                return;

            Dictionary<int, mdl_Achievement> achivList = PlayerManager.getAchivList();
            foreach (KeyValuePair<int, mdl_Achievement> ach in achivs)
            {
                achivList[ach.Key] = ach.Value;
            }
        }

        public static void _Returned_SetAchivementsClient(bool isSet)
        {
            Loger.Log("Achivement progress saved " + isSet);
        }
    }
}
