/// <summary>
/// Game message kinds numbered from 1, so zero matches no member.
/// </summary>
public enum Game_MSG_Type
{
	SET_PLAYER_IN_ROOM = 1,
	TEXT_MSG_SEND,
	WINER_ROOM,
	TIME_SEND,
	WINER_TUR,
	GAME_START,
	EXIT_TUR,
	FRAME_NUM
}
