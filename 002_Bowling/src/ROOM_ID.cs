/// <summary>
/// Ids of the special head-to-head rooms. Room ids start at 1 in the order of the room names in
/// FourFrames, so the three rooms after the ten landmark rooms are 11, 12 and 13.
/// </summary>
public enum ROOM_ID
{
	PRO_ROOM = 11,
	INVISIBLE_ROOM = 12,
	SAND_ROOM = 13
}
