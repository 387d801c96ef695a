/// <summary>
/// Holds one shared shot record. The static constructor resets it, and it is reset again whenever
/// GameParams reports a game mode change.
/// </summary>
public static class mdl_ShootCurrentData
{
	static mdl_ShootCurrentData()
	{
		GameParams.gameModeChanged += HandlegameModeChanged;

		CurrentData = new mdl_ShootData();
		CurrentData.makeTrue();
		CurrentData.States = THResultStates.None;
	}


	public static mdl_ShootData CurrentData;

	static void HandlegameModeChanged ()
	{
		CurrentData.makeTrue();
	}
}
