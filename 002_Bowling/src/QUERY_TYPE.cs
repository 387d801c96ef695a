/// <summary>
/// Single-member query kind; RELEASE is its only value, zero.
/// </summary>
public enum QUERY_TYPE
{
	RELEASE
}
