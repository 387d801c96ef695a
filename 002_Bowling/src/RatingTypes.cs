/*
 * Leaderboard request codes, rating time windows, and a callback that delivers a loaded
 * leaderboard along with its window.
 */
using System.Collections.Generic;
using Models;

public enum RATING_GET
{
    TG_TOP_PLY = 1,
    TG_TOP_TYPE = 2,
}

public enum RATING_TYPE
{
    RT_ALL_TIME = 0,
    RT_1D_TIME = 1,
    RT_7D_TIME = 2,
}

public delegate void TopLeaderBoardLoadEventHandler(List<mdl_Leaderboard> board, RATING_TYPE time_type);
