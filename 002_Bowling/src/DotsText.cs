/*
 * Writes a value into the end text, then adds dots after startStringKey until the start text's
 * preferred width reaches the width the value leaves free in this rect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DotsText : MonoBehaviour
{
	[SerializeField]
	private Text end;
	[SerializeField]
	private Text startText;
	[SerializeField]
	private string startStringKey;
	

	public void SetValue(string val)
	{
		end.text = val;
		float remainWidth = GetComponent<RectTransform>().rect.width - end.preferredWidth;

		string dottedString = ".";
		startText.text = startStringKey + "  " + dottedString + "  ";

		// remainWidth stays fixed. If the value already fills the rect, the loop never runs and
		// one dot remains.
		while (remainWidth > startText.preferredWidth)
		{
			dottedString += ".";
			startText.text = startStringKey + "  " + dottedString + "  ";
		}
	}


}
