/*
 * Requests leaderboards from the server with code 12 and turns each reply into a ranked list. A
 * reply is decompressed into text and split on '|', and each record becomes an mdl_Leaderboard
 * whose rank is its 1-based position. That list replaces CurrentBoard or TopBoard, and an event
 * hands it to listeners. Init creates empty lists so the boards can be read before any reply
 * arrives.
 */
using System;
using System.Collections.Generic;
using Models;
using Utils;

namespace Managers
{
    public class LeadeboardManager
    {
        public static List<mdl_Leaderboard> TopBoard;
        public static List<mdl_Leaderboard> CurrentBoard;

        public static Leaderboard CurentLoadType;
        public static RATING_TYPE CurentTimeType;
        public static event LeaderBoardLoadEventHandler leaderboardLoad;
        public static event TopLeaderBoardLoadEventHandler topLeaderboardLoad;

        public static void Init()
        {
            CurrentBoard = new List<mdl_Leaderboard>();
            TopBoard = new List<mdl_Leaderboard>();
        }

        public static void GetLeaderboard(Leaderboard type, RATING_TYPE tp)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {
                {(byte) 1, RATING_GET.TG_TOP_TYPE},
                {(byte) 2, type},
                {(byte)3,tp}
            };
            Connector.Sender(12, data, true);
        }

        public static void GetTopPlayer(RATING_TYPE tp)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {
                {(byte) 1, RATING_GET.TG_TOP_PLY},
                {(byte)2,tp}
            };
            Connector.Sender(12, data, true);
        }

        /// <summary>
        /// Records keep server order, so "a|b|c" gives ranks 1, 2 and 3. An empty payload leaves an
        /// empty board, yet the board type is still stored and leaderboardLoad still fires.
        /// </summary>
        public static void _Returned_Leaderboard(Leaderboard type,RATING_TYPE tp, byte[] data)
        {
            CurrentBoard = new List<mdl_Leaderboard>();
            if (data.Length != 0)
            {
                string str_date = StringCompressor.DecompressString(data);
                string[] records = str_date.Split('|'); 
                for (int i = 0; i < records.Length; i++)
                {
                    CurrentBoard.Add(new mdl_Leaderboard(records[i], i + 1));
                }
            }
            // Stored so later readers know which board and which period CurrentBoard holds.
            CurentLoadType = type;
            CurentTimeType = tp;
            if (leaderboardLoad!=null)
            {
                
                leaderboardLoad(CurrentBoard,CurentLoadType,CurentTimeType);
            }
        }
        /// <summary>
        /// Unlike the handler above, this passes the rating type to listeners but does not store
        /// it.
        /// </summary>
        public static void _Returned_TopLeaderboard(RATING_TYPE tp,byte[] data)
        {
            TopBoard = new List<mdl_Leaderboard>();
            if (data.Length != 0)
            {
                string str_date = StringCompressor.DecompressString(data);
                string[] records = str_date.Split('|'); 
                for (int i = 0; i < records.Length; i++)
                {
                    TopBoard.Add(new mdl_Leaderboard(records[i], i + 1));
                }
            }
            if (topLeaderboardLoad!=null)
            {
                topLeaderboardLoad(TopBoard,tp);
            }
        }
        
    }
}
