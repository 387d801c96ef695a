/// <summary>
/// Game status values, from GS_NONE at zero to GS_THROW at four.
/// </summary>
public enum Game_Status
{
	GS_NONE,
	GS_PREPARE,
	GS_PLAY,
	GS_End,
	GS_THROW
}
