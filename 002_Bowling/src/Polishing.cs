/// <summary>
/// Five grit levels, GRIT500 at zero through GRIT4000 at four.
/// </summary>
public enum Polishing
{
	GRIT500,
	GRIT1000,
	GRIT2000,
	GRIT3000,
	GRIT4000
}
