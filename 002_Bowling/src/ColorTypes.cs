/// <summary>
/// Card colours by the index HTHPlayerPrefab.SetColor takes: 0 the plain card, 1 silver, 2 gold.
/// </summary>
public enum ColorTypes
{
	White = 0,
	Silver = 1,
	Gold = 2
}
