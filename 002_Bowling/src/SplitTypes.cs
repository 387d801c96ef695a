/*
 * Split-share actions, prize statuses and criteria, and callbacks for split pauses, share state,
 * statistics, sent game ids and money-game progress.
 */
using System.Collections.Generic;
using Models;

/// <summary>
/// Has a single member at 1, so a zero value names none.
/// </summary>
public enum SHARE
{
    S_SPLIT = 1,
}

public enum SHARE_SPLIT_ACTION
{
    IS_GET = 1,
    IS_SET = 2,
    IS_HIT = 3,
}

/// <summary>
/// s_LEVEL_PRIZE is 3, the sum of s_LEVEL at 1 and s_PRIZE at 2.
/// </summary>
public enum SMGP_Status
{
    s_NONE = 0,
    s_LEVEL = 1,
    s_PRIZE = 2,
    s_LEVEL_PRIZE = 3,
}

public enum SPLIT_GAME_PRIZE_CRITERION
{
    SGPC_NONE = 0,
    SGPC_SPLIT_WAVE_LVL = 1,
    SGPC_SPLIT_ALL_LVL = 2,
    SGPC_WIN5_GAME_ALL_ROOM = 3,
    SGPC_WIN5_TOUR_4 = 4,
    SGPC_WIN5_TOUR_8 = 5,
    SGPC_WIN_5_TOUR_SEQUENCE = 6,
}

public delegate void SplitPausedCall();
public delegate void SplitShareLoad(bool isEnable, List<int> shareSplit);
public delegate void SplitStatisticLoad(List<mdl_Split_Statistic_Data> ss_list);
public delegate void SplitsGameIdSended(List<int> splits_id, int lvl);
public delegate void dSendSplitMoneyGame(int game_count, int curent_point, int curent_lvl, int game_index, Managers.SplitMoneyGameType gtype);
