/// <summary>
/// Callback taking a GameResult plus an isFailEnd flag, returning nothing.
/// </summary>
public delegate void GameResulEventHandler(GameResult result, bool isFailEnd);
