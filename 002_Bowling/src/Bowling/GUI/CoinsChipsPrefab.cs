/*
 * Holds the button and three texts of one coins or chips shop entry.
 */
namespace Bowling.GUI
{
	using UnityEngine;
	using UnityEngine.UI;
	public class CoinsChipsPrefab : MonoBehaviour 
	{
		public Button btn;
		public Text price;
		public Text realPrice;
		public Text name;
	}
}
