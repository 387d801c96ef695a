/// <summary>
/// Callback that receives a single Game_Code value and returns nothing.
/// </summary>
public delegate void GameStatusReciverEventHandler(Game_Code code);
