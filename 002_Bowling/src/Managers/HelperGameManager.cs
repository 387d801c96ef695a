/*
 * Relays raw bytes between clients through the server. SendByteToClient issues request 255 with a
 * method code, the serialized list of target player ids and the bytes, and the incoming side
 * raises sendedByteToClient with the sender id and the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    public static class HelperGameManager
    {
        #region Events
        public static event Action<int, byte[]> sendedByteToClient;
        #endregion
        #region works

        public static void SendByteToClient(List<int> players, byte[] data)
        {
            Connector.Sender(
                255,
                new Dictionary<byte, object>()
                {
                    { 1, HelpersWork.HW_Send_Byte_to_Client },//code method
                    { 2, FSerialize.FastSerialize.Serialize(players) },
                    { 3, data }
                }, true);
        }


        #endregion
        #region Callbacs
        /// <summary>
        /// With no subscribers the null-conditional invoke does nothing, so incoming bytes are
        /// discarded.
        /// </summary>
        internal static void _Returned_SendByteToClient(int fromId, byte[] data) { sendedByteToClient?.Invoke(fromId, data); }
        #endregion Callbacks

        public enum HelpersWork
        {
            /// <summary>
            /// The value written under key 1 of request 255.
            /// </summary>
            HW_Send_Byte_to_Client = 1
        }
    }
}
