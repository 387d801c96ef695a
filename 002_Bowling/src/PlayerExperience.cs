/// <summary>
/// Experience change values: NONE is zero and PLUS is one.
/// </summary>
public enum PlayerExperience
{
	PLUS = 1,
	NONE = 0
}
