/// <summary>
/// Notification kinds: FRIEND is zero and INVITE is one.
/// </summary>
public enum NotifyType
{
	FRIEND,
	INVITE
}
