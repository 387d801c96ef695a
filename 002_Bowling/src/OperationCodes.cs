/// <summary>
/// Holds the operation codes that Connector.Sender casts to byte and hands to the Photon peer.
/// MASTER_JOIN is also matched against the response's operation code in InternalOperationResponse
/// to pick out the master server's redirect reply. Every value lies between 0 and 255, so the byte
/// cast keeps it unchanged. The values are unique but not contiguous: 0 to 12, 14 to 44, then 70,
/// 71, 99, 100, 199, 222, 250 and 255, with 13 unassigned. A new code therefore has to take a value
/// that is both unused and no larger than 255.
/// </summary>
public class OperationCodes
{
	//  Методы
    public const int MASTER_JOIN = 0;
    public const int CC_CONNECT = 1;
    public const int CC_LOGIN = 2;
    public const int CC_REGISTR = 3;
    public const int CC_GETCONFIG = 4;
    public const int CC_VS_WORK = 5;
    public const int CC_OTHER_PLY = 6;
    public const int CC_LOCATION = 7;
    public const int CC_CH_NAME = 8;
    public const int CC_FRIENDS = 9;
    public const int CC_GAME = 10;
    public const int CC_ACHIVEMENT = 11;
    public const int CC_LEADERBOARD = 12;

    public const int CC_BALANCE = 14;
    public const int CC_TURNAMENT = 15;
    public const int CC_AUTHENTICATION = 16;
    public const int CC_ROOM_STAT = 17;
    public const int CC_ITEM_WORK = 18;
    public const int CC_SPAIR_STAT = 19;
    public const int CC_OTHER_SENDER = 20;
    public const int CC_MSG_WORK = 21;
    public const int CC_GENDER = 22;
    public const int CC_DLC = 23;
    public const int CC_SET_ALL_PLAYER_INFO = 24;
    public const int CC_SPLIT_MONEY_GAME = 25;
    public const int CC_BGAME = 26;
    public const int CC_VOTING = 27;
    public const int CC_EXPERIENCE = 28;
    public const int CC_PLAYER_STATS = 29;
    public const int CC_INFO = 30;
    public const int CC_DAILY_REWARD = 31;
    public const int CC_OTHER_PLAYER = 32;
    public const int CC_PACK_WORKER = 33;
    public const int CC_TUTORIAL_FLAG = 34;
    public const int CC_DEBUG_FLAG = 35;
    public const int CC_BOTS_ON_FLAG = 36;
    public const int CC_PROMO_WORKER = 37;
    public const int CC_STASHED_WORKER = 38;
    public const int CC_PLAYER = 39;

    public const int UNIVERSAL_EVENT = 40;
    public const int QUEST = 41;
    public const int CC_CHALLENGE = 42;
    public const int CC_INQUEUE = 43;
    public const int CC_SPINNER = 44;

	
	
	public const int CC_LOAD_FILE = 70;
	public const int CC_LOAD_FILE_DATE = 71;
	public const int CC_PAYMENT_VALIDATION = 99;
	public const int CC_SHARE = 100;
	
	public const int CC_SYSTEM = 250;
	public const int CC_HELPER = 255;
	public const int CC_ADMIN = 222;
    public const int CC_SERVER_STOP = 199;
}
