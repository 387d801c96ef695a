/// <summary>
/// Two send-data codes, 1 and 2, written in hex.
/// </summary>
public enum ACHIVEMENT_SEND_DATA
{
    ASD_GET_ALL = 0x0001,
    ASD_SET_CLIENT = 0x0002
}
