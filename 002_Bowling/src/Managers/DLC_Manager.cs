/*
 * Keeps the client's table of server DLC items keyed by id and tells listeners which ids changed.
 * Data arrives either from the PlayerPrefs cache through LoadCashedDLC or from a server reply
 * through _Returned_DLC, which caches it first. Both paths feed SetDLCValues, which merges by
 * version. GetEnabledDLC sends the request as operation 23.
 */
using System.Collections.Generic;
using FSerialize;
using Utils;
using Models;
using UnityEngine;
using Common;

namespace Managers
{


    public delegate void ModifiedDLCAction(List<int> modifedDLC);
    public static class DLCManager
    {
        /// <summary>
        /// PlayerPrefs key under which the last decompressed DLC reply is stored.
        /// </summary>
        public static string cashed_dlc_config = "cashed_dlc_config";

        public static Dictionary<int, mdl_DLS_Item> all_server_dlc = new Dictionary<int, mdl_DLS_Item>();

        public static event ModifiedDLCAction newDLCLoad;

        public static void GetEnabledDLC()
        {
            Dictionary<byte, object> sendParams = new Dictionary<byte, object>
            {
                {(byte) 1, DLC_WORK.DW_GET_ALL},
            };
            Connector.Sender(23, sendParams, true);
        }

        public static void LoadCashedDLC()
        {
            string cashed_data = PlayerPrefs.GetString(cashed_dlc_config, string.Empty);
            Debug.Log("Date " + cashed_data);
            if (!string.IsNullOrEmpty(cashed_data))
            {
                Dictionary<int, mdl_DLS_Item> dlcTemp = FastSerialize.DeSerializeDict<int, mdl_DLS_Item>(cashed_data);
                SetDLCValues(dlcTemp);
            }
        }

        /// <summary>
        /// Merges into all_server_dlc: unknown ids are added, and known ids are replaced only when
        /// the incoming dlc_version is strictly higher. For example, a stored version 3 with an
        /// incoming 3 is left alone and not listed, while an incoming 4 replaces it and is listed.
        /// The event fires on every call, with an empty list when nothing changed.
        /// </summary>
        public static void SetDLCValues(Dictionary<int, mdl_DLS_Item> allServerDlcTemp)
        {
            List<int> modifedDLC = new List<int>();

            foreach (var dlcTemp in allServerDlcTemp)
            {
                bool isModifedItem = true;

                if (all_server_dlc.ContainsKey(dlcTemp.Key))
                {
                    if (all_server_dlc[dlcTemp.Key].dlc_version < dlcTemp.Value.dlc_version)
                    {
                        all_server_dlc[dlcTemp.Key] = dlcTemp.Value;
                    }
                    else
                    {
                        isModifedItem = false;
                    }
                }
                else
                {
                    all_server_dlc.Add(dlcTemp.Key, dlcTemp.Value);
                   
                }

                if (isModifedItem)
                {
                    modifedDLC.Add(dlcTemp.Key);
                }
            }

            if (newDLCLoad != null)
            {
                newDLCLoad(modifedDLC);
            }
        }

        public static void _Returned_DLC(byte[] date)
        {
            string cashed_data = StringCompressor.DecompressString(date);

            // Saving before parsing lets LoadCashedDLC replay this data on a later start.
            PlayerPrefs.SetString(cashed_dlc_config, cashed_data);

            Dictionary<int, mdl_DLS_Item> tmpDlcDict =
                FastSerialize.DeSerializeDict<int, mdl_DLS_Item>(cashed_data);

            SetDLCValues(tmpDlcDict);
        }
    }
}
