/// <summary>
/// Game modes; FUN is the default zero value and TUTORIAL is five.
/// </summary>
public enum GameModes
{
	FUN,
	TRAIN,
	COMPETE,
	HOTSPLITS,
	NONE,
	TUTORIAL
}
