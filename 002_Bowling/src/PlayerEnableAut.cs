/// <summary>
/// Callback taking three byte flags named fb, google and email.
/// </summary>
public delegate void PlayerEnableAut(byte fb, byte google, byte email);
