/// <summary>
/// Game kinds; GT_NULL is -1, so GT_Bowling starts at zero.
/// </summary>
public enum GAME_TYPE
{
	GT_NULL = -1,
	GT_Bowling,
	GT_CandlePin,
	GT_DuckPin,
	GT_Billiards,
}
