/// <summary>
/// Invite notify results numbered from 1; zero matches no member.
/// </summary>
public enum Invite_Notyfy_Type
{
	IN_OK = 1,
	IN_NO_MONEY,
	IN_OFFLINE,
	IN_IN_GAME
}
