/*
 * Groups code sets in the Common namespace: config work commands, tool dialogs, config names, DLC
 * kinds and subtypes, DLC work commands, event usage, cost kinds, card kinds, frame indices and
 * daily-reward states. Most give explicit hex or decimal values; the rest count up from zero.
 */
namespace Common
{
    public enum CONF_WORK
    {
        CW_GET_CF = 0,
        CW_GET_URL = 0x1,
        CW_GAME_TYPE = 2,
        CW_GAME_COEF = 3,
    }

    public enum ToolDialog
    {
        TD_FRIND,
        TD_CHALENGE,
        TD_Challenge_List,
        TD_Wait_To_request,
    };

    public enum CONFIG_NAME
    {
        /// <summary>
        /// Config names run contiguously from 0 to 0x12, with hex digits written in both upper and
        /// lower case.
        /// </summary>
        CONF_ACH = 0x0,
        CONF_SERVER = 0x1,
        CONF_ROOM = 0x2,
        CONF_DLC = 0x3,
        CONF_MSG = 0x4,
        CONF_SHOP = 0x5,
        CONF_SPLIT = 0x6,
        CONF_OIL = 0x7,
        CONF_LOCAL = 0x8,
        CONF_SPLIT_GAME = 0x9,
        CONF_SPLIT_PRIZE = 0xa,
        CONF_QUESTION = 0xb,
        CONF_STYLE = 0xc,
        CONF_STATS = 0xd,
        CONF_DAILY_REWARD = 0xE,
        CONF_EMOJI = 0xF,
        CONF_QUEST = 0x010,
        CONF_CHALLENGE = 0x011,
        CONF_SPINNNER = 0x012,
    }

    public enum DLC_SUB_TYPE
    {
        DLCST_NONE = 0,
        DLCSTA_TYPE_1 = 0x1,
        DLCSTA_TYPE_2 = 0x2,
        DLCSTA_TYPE_3 = 0x3,
        DLCSTA_TYPE_4 = 0x4,
        DLCSTA_TYPE_5 = 0x5,
        DLCSTA_TYPE_6 = 0x6,
    }

    public enum DLC_TYPE
    {
        DLC_Ad = 0,
        DLC_Replay = 0x1,
        DLC_ICON = 0x2,
        DLC_TEXTURE = 0x3,
        DLC_ASSET = 0x4,
        DLC_LOCAL_XML = 0x5,
        DLC_CSV = 0x6,
    }

    public enum DLC_WORK
    {
        DW_GET_ALL = 0,
        DW_REUPDATE = 0x1,
    }

    public enum EventUsage
    {
        NONE,
        VIEWED,
        USED,
        CANCELED
    }

    public enum COST_TYPE
    {
        /// <summary>
        /// Values 0 to 7 fit in three bits; CT_REAL_GAME is 3, equal to CT_GAME | CT_REAL, and
        /// CT_ALL is 7, all three low bits set.
        /// </summary>
        CT_FREE = 0,
        CT_GAME = 1,
        CT_REAL = 2,
        CT_REAL_GAME = 3,
        CT_GAME1 = 4,
        CT_GAME_ALL = 5,
        CT_REAL_GAME1 = 6,
        CT_ALL = 7,
    }
    public enum CardType
    {
        NONE = 0,
        SILVER = 1,
        GOLD = 2,
    }
    public enum AccFrames
    {
        /// <summary>
        /// Frame indices are zero-based: FRAME1 is 0.
        /// </summary>
        FRAME1 = 0,
        FRAME2 = 1,
        FRAME3 = 2,
    }

    public enum DAILY_REWARD_CODE
    {
        /// <summary>
        /// Implicit numbering starts at NONE = 0, so an unset code reads as NONE.
        /// </summary>
        NONE,
        DAILY_REWARD_AVAILABLE,
        PLAYER_WANT_TO_TAKE_DAILY_REWARD,
        PLAYER_TAKE_DAILY_REWARD_SUCCESSFULLY,
        PLAYER_TAKE_DAILY_REWARD_FAILED,
        PLAYER_TAKE_DAILY_REWARD_FAILED_ALREADY_TOKEN,
    }
}
