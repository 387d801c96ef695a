/// <summary>
/// Gender values, with G_NO_SET as the default zero value.
/// </summary>
public enum GENDER
{
	G_NO_SET,
	G_M,
	G_W
}
