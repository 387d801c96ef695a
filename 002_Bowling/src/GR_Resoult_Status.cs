/// <summary>
/// Int-backed outcome where the sign carries the result: -1, 0, 1.
/// </summary>
public enum GR_Resoult_Status : int
{
	gr_LOSE = -1,
	gr_DRAW = 0,
	gr_WIN = 1
}
