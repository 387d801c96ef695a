/// <summary>
/// Return code of a game server reply; anything but Ok is a failed request.
/// </summary>
public enum ErrorCode : short
{
    Ok = 0
}
