/*
 * On each enable, fetches the text for Key and turns literal \n sequences into newlines. It writes
 * the result to this object's Text, wrapped in a rich-text colour tag when ColorText is set.
 */
using UnityEngine;
using System;

public class LocationText : MonoBehaviour
{
	public string ColorText;
	public string Key;
	[HideInInspector]
	public string Value;
	[HideInInspector]
	public string ValueWithColor;

	public void OnEnable()
	{
		Value = SpriteTextHelper.GetTextFromXMLByKey(Key);
		Value = Value.Replace(@"\n", Environment.NewLine);
		if (!string.IsNullOrEmpty(ColorText))
		{
			// ColorText is hex without '#', e.g. "FF0000".
			ValueWithColor = "<color=#" + ColorText + ">" + Value + "</color>";
			GetComponent<UnityEngine.UI.Text>().text = ValueWithColor;
		}
		else
		{
			GetComponent<UnityEngine.UI.Text>().text = Value;
		}
		
	}
}
