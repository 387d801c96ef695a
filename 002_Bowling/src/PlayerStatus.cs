/// <summary>
/// Statuses: NONE is -1, OFFLINE zero, ONLINE one, and IN_GAME two.
/// </summary>
public enum PlayerStatus
{
	STATUS_ONLINE = 1,
	STATUS_IN_GAME,
	STATUS_OFFLINE = 0,
	STATUS_NONE = -1
}
