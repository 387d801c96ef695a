/// <summary>
/// Sub-mode values: three plain modes first, then six tutorial steps.
/// </summary>
public enum GameSubMode
{
	MODE1,
	MODE2,
	MODE3,
	TUTORIAL_1,
	TUTORIAL_2,
	TUTORIAL_3,
	TUTORIAL_4,
	TUTORIAL_TRYRELEASE,
	TUTORIAL_TRYRELEASE_2
}
