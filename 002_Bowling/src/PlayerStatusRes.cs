/// <summary>
/// Callback pairing an int p_id with its PlayerStatus value.
/// </summary>
public delegate void PlayerStatusRes(int p_id, PlayerStatus status);
