/*
 * Static wrappers that pass each int, float and string get or set straight through to Unity's
 * PlayerPrefs.
 */
using UnityEngine;

public class CrossPrefs
{


	public static void SetInt(string key, int val)
	{
		PlayerPrefs.SetInt(key, val);
	}

	/// <summary>
	/// def is returned when no value is stored under key.
	/// </summary>
	public static int GetInt(string key, int def)
	{
		return PlayerPrefs.GetInt(key, def);
	}


	public static void SetFloat(string key, float val)
	{
		PlayerPrefs.SetFloat(key, val);
	}

	public static float GetFloat(string key, float def)
	{
		return PlayerPrefs.GetFloat(key, def);
	}


	public static void SetString(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
	}

	public static string GetString(string key, string def)
	{
		return PlayerPrefs.GetString(key, def);
	}

}
