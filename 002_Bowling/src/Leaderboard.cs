/// <summary>
/// Leaderboard kinds: seven values numbered zero through six in order.
/// </summary>
public enum Leaderboard
{
	totalScore,
	averadgeScore,
	last_sesion_point,
	game_perfect,
	top_game_1,
	top_game_3,
	top_game_5
}
