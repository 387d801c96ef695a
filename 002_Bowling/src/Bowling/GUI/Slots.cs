/*
 * Holds one toggle slot with on and off labels and a lock display. ToggleChanger hides the slot's
 * own Image and shows labelOn when on, and does the reverse when off; the GameObject needs an
 * Image.
 */
namespace Bowling.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	[System.Serializable]
	public class Slots : MonoBehaviour
	{
		[SerializeField]
		public Toggle button;

		[SpaceAttribute(5)]
		[SerializeField]
		public Text labelOn;

		[SerializeField]
		public Text labelOff;

		[SpaceAttribute(5)]
		[SerializeField]
		public RectTransform locks;

		[SerializeField]
		public Text locksText;

		public Text locksStyleLabel;

		public void ToggleChanger(bool value)
		{
			
			GetComponent<Image>().enabled = !value;
				
			if (value)
			{
				labelOn.gameObject.SetActive(true);
				labelOff.gameObject.SetActive(false);
			}
			else
			{
				labelOn.gameObject.SetActive(false);
				labelOff.gameObject.SetActive(true);
			}

		}
	}
}
