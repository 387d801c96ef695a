/// <summary>
/// Four stat kinds, STRENGTH through SMARTNESS, numbered zero to three.
/// </summary>
public enum PlayerStatType
{
	STRENGTH,
	SPEED,
	TRACTION,
	SMARTNESS
}
