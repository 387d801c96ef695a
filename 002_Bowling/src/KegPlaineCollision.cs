/// <summary>
/// Three collision zones, TOP, MIDDLE and BUTTOM, numbered zero to two.
/// </summary>
public enum KegPlaineCollision
{
	TOP,
	MIDDLE,
	BUTTOM
}
