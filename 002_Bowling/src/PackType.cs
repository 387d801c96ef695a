/// <summary>
/// Pack kinds: NONE is zero, SIMPLE one and COMPLEX two.
/// </summary>
public enum PackType
{
	NONE,
	SIMPLE,
	COMPLEX
}
