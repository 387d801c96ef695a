/*
 * Callback given an mdl_Leaderboard list, its Leaderboard kind and RATING_TYPE.
 */
using System.Collections.Generic;
using Models;

public delegate void LeaderBoardLoadEventHandler(List<mdl_Leaderboard> board, Leaderboard leader_type, RATING_TYPE time_type);
