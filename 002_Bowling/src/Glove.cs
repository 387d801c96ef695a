/*
 * Holds a glove's models, bones and starting ball pose, and keeps its equipped and available flags
 * in CrossPrefs. saveState writes both flags under keys built from the id, and loadState reads
 * them back before calling loadStrengths.
 */
using UnityEngine;
using Models;

public enum Polishing
{
	GRIT500 = 0,
	GRIT1000 = 1,
	GRIT2000 = 2,
	GRIT3000 = 3,
	GRIT4000 = 4,
	DUST = 5
};

[System.Serializable]
public partial class Glove
{
	public static string [] styleNames = {"Stroker", "Tweener", "Cranker"};
	public int id;
	public GameObject [] model;
	public GameObject [] topBone;
	public GameObject [] buttomBone;
	public GameObject [] attachTo;
	public bool equiped;
	public bool isAvailable = false;
	public Vector3[] initialBallRotation;
	public Vector3[] initialBallTransition;
	
	public string price;
	
	public void saveState()
	{
		// For id 3 the keys are "Glove_3" and "Glove_3_available", each holding "True" or "False".
		CrossPrefs.SetString("Glove_" + id, equiped.ToString());
		CrossPrefs.SetString("Glove_" + id + "_available", isAvailable.ToString());
	}
	
	public void loadState()
	{
		string curEq = CrossPrefs.GetString("Glove_" + id, "false");
		string curAv = CrossPrefs.GetString("Glove_" + id + "_available", "false");
		
		// bool.Parse accepts the text ToString wrote and the "false" default, but throws
		// FormatException on any other stored text.
		equiped = bool.Parse(curEq);
		isAvailable = bool.Parse(curAv);
		loadStrengths();
	}
};
