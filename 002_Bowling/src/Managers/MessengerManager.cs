/*
 * Fetches messages from the server and keeps at most MESSAGES_IN_QUEUE of them in a shared
 * message_box. A full reply is deserialized into the box and a single message is appended; either
 * path trims the oldest messages before raising its event.
 */
using System;
using System.Collections.Generic;
using Models;

namespace Managers
{
    public class MessengerManager
    {
        public static int MESSAGES_IN_QUEUE = 10;

        public static mdl_Message_Box message_box = new mdl_Message_Box();

        public static event Action msg_resiver;

        public static event GetOneMessage one_msg_resiver;

        /// <summary>
        /// Logs instead of sending when not connected.
        /// </summary>
        public static void GetMsg()
        {
            if (Connector.IsConnected)
            {
                Dictionary<byte, object> data = new Dictionary<byte, object>
                {
                    {(byte) 1, MSG_GAME_WORK.MSW_GET_MSG},
                    {(byte) 2, PlayerManager.PlayerIdentifier()}
                };

                Connector.Sender(21, data, true);
            }
            else
            {
                Loger.Log("not connect to server");
            }
        }

        public static void _Returned_GetMSGResiver(byte[] date)
        {
            message_box.DeSerialize<mdl_Message_Box>(date);
            TrimMessageList();

            if (msg_resiver!=null)
            {
                msg_resiver();
            }
        }

        /// <summary>
        /// Removes from the front, the oldest messages; with 12 messages and a cap of 10, the first
        /// two go.
        /// </summary>
        private static void TrimMessageList()
        {
            while (message_box.msg_list.Count>MESSAGES_IN_QUEUE)
            {
                message_box.msg_list.RemoveAt(0);
            }
        }

        public static void _Returned_GetOneMSGResiver(byte[] date)
        {
            mdl_Message msg = new mdl_Message().BeckDeSerialize<mdl_Message>(date) as mdl_Message;
            message_box.msg_list.Add(msg);
            TrimMessageList();
            if (one_msg_resiver!=null)
            {
                one_msg_resiver(msg);
            }
        }
        
    }
}
