/// <summary>
/// Level states; Complite is zero, Avalable one and NA two.
/// </summary>
public enum LevelState
{
	Complite,
	Avalable,
	NA
}
