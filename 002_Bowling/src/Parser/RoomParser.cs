/*
 * Keeps static tables of room and tournament data plus a live counter per room. RoomStatInit must
 * run after room_date_dic is filled: it builds the counter with a zero for each room key.
 * _Returned_AddRoomStat then overwrites counters from a server string and passes the dictionary to
 * the player receiver, while GetRoomForId looks rooms up by their r_id field.
 */
using Models;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Parser
{
    public class RoomParser
    {
        public static Dictionary<int, mdl_Room_Date> room_date_dic = new Dictionary<int, mdl_Room_Date>();
        public static Dictionary<int, mdl_Turnament_Date> tur_date_dic = new Dictionary<int, mdl_Turnament_Date>();

        /// <summary>
        /// Keyed by the same keys as room_date_dic once RoomStatInit has run; only those keys can
        /// be updated.
        /// </summary>
        public static Dictionary<int, int> RoomCurentCounter = new Dictionary<int, int>();

        public RoomParser()
        {
        }

        /// <summary>
        /// Expects "id:count" pairs joined by '|', all integers; for example "3:12|5:0" sets room 3
        /// to 12 and room 5 to 0, and ids with no counter entry are skipped.
        /// </summary>
        public static void _Returned_AddRoomStat(string data)
        {
            var stat_str_splitter = data.Split('|');
            foreach (var item in stat_str_splitter)
            {
                var stat = item.Split(':');
                if (RoomCurentCounter.ContainsKey(int.Parse(stat[0])))
                {
                    RoomCurentCounter[int.Parse(stat[0])] = int.Parse(stat[1]);
                }
            }
            Receiver.PlayerReceiver.RoomStatLoad(RoomCurentCounter);
        }

        public static void RoomStatInit()
        {
            // A fresh dictionary drops every earlier count and any reference to the old one.
            RoomCurentCounter = new Dictionary<int, int>();
            foreach (var item in RoomParser.room_date_dic)
            {
                RoomCurentCounter.Add(item.Key, 0);
            }
        }

        /// <summary>
        /// Linear scan that matches on the room's r_id field, not on the dictionary key; returns
        /// the first match, or null when none matches.
        /// </summary>
        public static mdl_Room_Date GetRoomForId(int id)
        {
            mdl_Room_Date _room = null;
            foreach (var item in RoomParser.room_date_dic)
            {
                if (item.Value.r_id == id)
                {
                    _room = item.Value;
                    break;
                }
            }
            return _room;
        }
    }
}
