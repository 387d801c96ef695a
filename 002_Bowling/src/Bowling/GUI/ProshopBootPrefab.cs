namespace Bowling.GUI
{
	/// <summary>
	/// One shoe row in a shop list: the same row as a glove's.
	/// </summary>
	public class ProshopBootPrefab : ProshopGlovePrefab
	{
	}
}
