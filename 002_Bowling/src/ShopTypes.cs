/// <summary>
/// Shop enums and result callbacks covering item kinds, services, transaction outcomes and
/// validation platforms, with delegates that report a transaction code together with an inventory
/// id and a user transaction id.
/// </summary>
public enum REAL_ITEM_TYPE
{
    RET_TYPE_1 = 0,
    RET_TYPE_2 = 1,
}

public enum SHOP_ITEM_TYPE
{
    SIT_SERVICE = 0,
    SIT_SHOES = 1,
    SIT_BALL = 2,
    SIT_COINS = 3,
    SIT_REAL = 4,
    SIT_SMP = 5,
    SIT_COINS1 = 6,
    SIT_PRESET = 7,
    SIT_STYLE = 8,
    SIT_PINS = 9,
    SIT_GLOVES = 10,
    SIT_PACK = 11,
    SIT_PROMO = 12,
    SIT_RACKSPOT = 13,
    SIT_PAIDSPINNER_TICKET = 14,
}

/// <summary>
/// None sits at 5 in the middle, so a check such as value &lt; None leaves out ApplyRelease and
/// both combined values.
/// </summary>
public enum ServiceType
{
    Cleaning = 0,
    Drilling = 1,
    Resurfacing = 2,
    Recover = 3,
    ReleaseTuning = 4,
    None = 5,
    ApplyRelease = 6,
    CombinedSilver = 7,
    CombinedGold = 8,
}

/// <summary>
/// Success and error codes share one enum and value 20 is skipped. Success is not one range either,
/// since TET_DEFF_OK, TET_PULL_OFF_OK and TET_OK_ADD come after error codes.
/// </summary>
public enum TRANS_ERROR_TYPE
{
    TET_OK_BUY = 0,
    TET_OK_CEL = 1,
    TET_OK_EQUIP = 2,
    TET_OK_SERVICE = 3,
    TET_ERROR_BUY_MONEY = 4,
    TET_ERROR_EQUIP_NO_SLOT = 5,
    TET_ERROR_BUY_CRACK = 6,
    TET_ERROR_SERVICE_NULL = 7,
    TET_ERROR_LOAD_INVENTORY = 8,
    TET_ERROR_BUY_UNW = 9,
    NO_ERROR = 10,
    ERROR_NAME = 11,
    ERROR_MONEY = 12,
    ERROR_ID = 13,
    ERROR_IS_IN = 14,
    ERROR_INVENTORY = 15,
    TET_ERROR_ERROR_PROHIBITED = 16,
    TET_DEFF_OK = 17,
    TET_PULL_OFF_OK = 18,
    ERROR_ALLOW_IS_FALSE = 19,
    TET_ERROR_DeEQUIP_LAST = 21,
    ERROR_MIN_LEVEL = 22,
    TET_OK_ADD = 23,
    TET_ERROR_RELEASE_NO_ST = 24,
    TET_ERROR_RELEASE_NO_AT = 25,
    TET_ERROR_RELEASE_NO_AR = 26,
    TET_ERROR_RELEASE_NO_RPM = 27,
    TET_ERROR_PACK_EXPIRED = 28,
    TET_ERROR_IS_NOT_PACK = 29,
    PROMO_ALREADY_EXIST = 30,
    PROMO_IS_NOT_PROMO = 31,
    PROMO_CHECK_BUY_ERROR = 32,
    PROMO_EXPIRED = 33,
    PROMO_COUNT_LEFT_NONE = 34,
    PROMO_OWNER = 35,
    PROMO_FRIENDS_ALREADY_ACTIVATED = 36,
    PROMO_LEVEL_MORE_THAN_THREE = 37,
    SERVICE_IS_NOT_AVAILABLE = 38,
    PROMO_LEVEL_ERROR = 39,
}

/// <summary>
/// Starts at 1, so a default zero value is not a named platform.
/// </summary>
public enum Validation_Platform
{
    OS_IOS = 1,
    OS_ANDROID = 2,
    OS_FACEBOOK = 3,
}

public delegate void ReturnedItemWorkMetod(TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_is);
/// <summary>
/// The trailing user_trans_id defaults to -1, so a caller invoking through this delegate may leave
/// it out, and the handler then receives -1.
/// </summary>
public delegate void ReturnedItemWorkPackMetod(ITEM_WORK iw, TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_id = -1);
/// <summary>
/// Same optional user_trans_id of -1 as the pack callback, with the promo code string added.
/// </summary>
public delegate void ReturnedItemWorkPromoMetod(ITEM_WORK iw, string promo_code, TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_id = -1);
public delegate void ReturnedReleaseWorkMetod(TRANS_ERROR_TYPE op_type, ServiceType st);
public delegate void ReturnedServicesWorkMetod(TRANS_ERROR_TYPE op_type, ServiceType st);
public delegate void ReturnedUpdateStyleMetod(int inv_id, int cur_level, float cur_throw);
public delegate void StashedBalanceEventHandler(float coins, float chips);
public delegate void StashedDataEventHandler(float coins, float chips, System.Collections.Generic.List<int> stashed_friends);
public delegate void StashedFriendsEventHandler(System.Collections.Generic.List<int> stashed_friends);
