/// <summary>
/// Three failure sources; AV_All is 3, which equals AV_SERVER | AV_CLIENT.
/// </summary>
public enum API_faild
{
    AV_SERVER = 1,
    AV_CLIENT = 2,
    AV_All =  3
}
