/*
 * Serializable pair of an oil name and a Unity TextAsset, assignable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public struct OilData
{
	public string OilName;

	public TextAsset TextAsset;
}
