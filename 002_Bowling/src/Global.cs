// Quick and dirty static global variables and methods for use across the app
public static class Global
{
	public enum Language { en, ru }
	#region Globals
	public static Language activeLanguage = Language.en;
	#endregion
}
