/// <summary>
/// Card a player holds, as shown on the player cards; the values are the colour indices of
/// HTHPlayerPrefab.SetColor (0 basic, 1 silver, 2 gold).
/// </summary>
public enum CARD_TYPE
{
	Basic = 0,
	Silver = 1,
	Gold = 2
}
