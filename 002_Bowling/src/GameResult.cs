/// <summary>
/// Match outcome values; WIN is the default zero value here.
/// </summary>
public enum GameResult
{
	WIN,
	LOOSE,
	DRAW
}
