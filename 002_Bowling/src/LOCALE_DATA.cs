/// <summary>
/// Locale values en and ru, numbered zero and one respectively.
/// </summary>
public enum LOCALE_DATA
{
	en,
	ru
}
