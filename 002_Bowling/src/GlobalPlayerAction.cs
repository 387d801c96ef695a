/// <summary>
/// Single-member enum; FinalyLeaveGame is its only value, zero.
/// </summary>
public enum GlobalPlayerAction
{
	FinalyLeaveGame
}
