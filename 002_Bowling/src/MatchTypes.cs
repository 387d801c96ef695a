/*
 * Match-flow codes and callbacks: rematch, throw-queue, stay-in-game result, spin, throw-result,
 * trajectory, turn and tournament codes, plus delegates for room statistics, timers, turns and
 * tournament messages.
 */
using System.Collections.Generic;
using Models;

public enum REMATCH_STATE
{
    NONE = 0,
    OPP_WANTS = 1,
    REMATCH_STARTED = 2,
    REMATCH_FAILED = 3,
    REMATCH_NOMONEY = 4,
}

public enum ROOM_TYPE_THROW
{
    RTT_ALL_QUEUE = 0,
    RTT_FRAME_QUEUE = 1,
    RTT_NO_QUEUE = 2,
}

public enum STAY_GAME_CODE
{
    SGC_STAY = 0,
    SGC_NO_MONEY = 1,
    SGC_ALRADY_STAY = 2,
    SGC_ERROR = 3,
    SGC_MIN_LEVEL = 4,
    SGC_NOT_EQUIPED_BALL = 5,
    SGC_NOT_EQUIPED_GLOVES = 6,
    SGC_NOT_EQUIPED_SHOES = 7,
    SGC_REMOVED = 8,
}

public enum SpinType
{
    STROKER = 0,
    TWEENER = 1,
    CRANKER = 2,
    BELMO = 3,
    NONE = 4,
}

/// <summary>
/// Values run downward from None at 5 to Foul at 0, so casting the number 0 gives Foul and the
/// number 2 gives Strike.
/// </summary>
public enum THResultStates
{
    None = 5,
    Gutter = 4,
    No_Spare = 3,
    Strike = 2,
    Spare = 1,
    Foul = 0,
}

public enum TRAJECTORY_TYPE
{
    BALL = 0,
    RELEASE = 1,
}

/// <summary>
/// Starts at 1, so a zero value matches no member.
/// </summary>
public enum TURN_STATUS_EV
{
    TSE_TURN = 1,
    TSE_START = 2,
    TSE_SKIP = 3,
    TSE_TURN_NO_REPLAY = 4,
}

/// <summary>
/// Explicit codes with gaps at 5 to 8, 10, 13 and 19 to 22, so the values cannot be used as
/// contiguous indices.
/// </summary>
public enum Tur_Code
{
    T_TRY_SEARCH_TUR = 1,
    T_STOP_SEARCH_TUR = 2,
    T_REDY_TO_TUR = 3,
    T_START_TUR = 4,
    T_END_TUR = 9,
    T_MSG = 11,
    T_EXIT = 12,
    T_GET_STAT = 14,
    T_TRY_RECONNECT = 15,
    T_CAN_RECONNECT = 16,
    T_PLY_IN_ROOM = 17,
    T_REDY_TO_NEXT_PLAY = 18,
    T_STAY_PLAY_CODE = 23,
}

public delegate void RoomStatisticLoad(Dictionary<int, int> room_stat);
public delegate void RoomStatsUpd(int room_id);
public delegate void TimerShowerEventHandler(int time_show, Game_Status status, int start);
public delegate void TurnEvtHandler(int i, int j, mdl_Frame f, TURN_STATUS_EV s, bool end);
public delegate void TurnamentMSGEventHandler(Game_MSG_Type type, int r_id, int p_id, int msg);
