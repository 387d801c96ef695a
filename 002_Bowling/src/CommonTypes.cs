/// <summary>
/// Shared enums and delegates: social, friend, player-update, event, voting and authentication
/// codes, a serialization model contract, and callbacks for the server connection. Most of these
/// enums start at 0, but the two authentication enums start at 1.
/// </summary>
public enum SYSTEM
{
    NONE = 0,
    DATETIME = 1,
}

public enum ScheduleRecordType
{
    Once = 0,
    Repeated = 1,
}

public enum TypeOfBlocks
{
    FACEBOOK_FRIEND = 0,
    FACEBOOK_FRIEND_PLAYING = 1,
    FACEBOOK_FRIEND_INGAME = 2,
}

public enum TypeOfFriend
{
    CALLING_TO_ME = 0,
    IAM_CALLING = 1,
    FRIENDS = 2,
    FRIENDS_REQUESTS = 3,
    SENT_REQUESTS = 4,
    NONE = 5,
}

public enum UPDATE_PLAYER_DATE
{
    UPD_NAME = 0,
    UPD_LOCATION = 1,
    UPD_GENDER = 2,
    UPD_MSG_SETT = 3,
    UPD_ALL_MSG_SET = 4,
    UPD_ALL_PLAYER_DATA = 5,
    UPD_TUTORIAL_FLAG = 6,
    UPD_DEBUG_FLAG = 7,
    UPD_BOTS_ON_FLAG = 8,
    UPD_MD5_FRIENDS_HASH = 9,
}

public enum UniversalEventMoment
{
    NONE = 0,
    LOGIN = 1,
    POSTGAME = 2,
}

public enum UniversalEventType
{
    NONE = 0,
    PACK = 1,
}

public enum VOTING_ACTION
{
    VOTING = 0,
    GET = 1,
}

public enum sAuthenticationMethod
{
    A_SET = 1,
    A_GET = 2,
    A_REPLACE = 3,
    A_CHECK = 4,
    A_GET_ALL = 5,
}

public enum sAuthenticationType
{
    AT_FB = 1,
    AT_GOOGLE = 2,
    AT_EMAIL = 3,
}

/// <summary>
/// Model contract that pairs Initialization with Serialize, which returns a string, and
/// Deserialize, which takes one.
/// </summary>
public interface mdl_Model_Interfase
{
    void Initialization();
    string Serialize();
    void Deserialize(string data);
}

/// <summary>
/// Reports a Connector connection state together with the Photon status code.
/// </summary>
public delegate void ServerConnectStatusEventHandler(Connector.ConnectState state, ExitGames.Client.Photon.StatusCode statusCode);
public delegate void ServerLoadPlayerDataError(int error);
