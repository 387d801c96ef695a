/// <summary>
/// PlayerPrefs key parts of the player's local profile.
/// </summary>
public static class ClientProfileData
{
    /// <summary>
    /// Follows a glove id: the glove's saved strength.
    /// </summary>
    public const string PREF_GLOVE_STRENGTHS = "_glove_strengths";
}
