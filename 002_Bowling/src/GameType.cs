/// <summary>
/// Player count choice; ONE_PLAYER is zero and TWO_PLAYER is one.
/// </summary>
public enum GameType
{
	ONE_PLAYER,
	TWO_PLAYER,
}
