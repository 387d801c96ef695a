/*
 * Holds one pair of shoes' shop data and persists two flags, equipped and available, as
 * "True"/"False" strings under "Shoes_<id>" and "Shoes_<id>_available"; the name is localized text
 * under "ShoesName" plus id.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Shoes
{
	public const string shoesKeyPrefix = "ShoesName";

	public string name
	{
		get
		{
		 	return SpriteTextHelper.GetTextFromXMLByKey(shoesKeyPrefix + id.ToString());
		}
	}

	public int id;
	public string traction;
	public string slide;
	public GameObject [] model;
	public float foulAllowence;
	public bool equiped;
	public bool isAvailable = false;
	public string price;
	
	public void saveState()
	{
		CrossPrefs.SetString("Shoes_" + id, equiped.ToString());
		CrossPrefs.SetString("Shoes_" + id + "_available", isAvailable.ToString());
	}
	
	public void loadState()
	{
		// Missing keys read as "false".
		string curEq = CrossPrefs.GetString("Shoes_" + id, "false");
		string curAv = CrossPrefs.GetString("Shoes_" + id + "_available", "false");
		
		equiped = bool.Parse(curEq);
		isAvailable = bool.Parse(curAv);
	}
};
