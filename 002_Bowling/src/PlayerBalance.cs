/// <summary>
/// Signed balance direction: MINUS is -1, NONE zero and PLUS one.
/// </summary>
public enum PlayerBalance
{
	MINUS = -1,
	PLUS = 1,
	NONE = 0
}
