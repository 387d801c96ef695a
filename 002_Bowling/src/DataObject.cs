/*
 * Inspector-filled holder of text assets, oil data and an oil folder reference. Awake keeps its
 * GameObject alive across scene loads, so other scenes can still reach these references.
 */
using UnityEngine;
using System.Collections.Generic;


public class DataObject : MonoBehaviour
{

	public TextAsset FunItems;
	public TextAsset DaylyCash;
	public TextAsset OilDescription;	
	public TextAsset RegBalls;
	public TextAsset ReactBalls;
	public TextAsset ProBalls;
	public TextAsset Trajectory;
	public TextAsset OilToColor;
	public TextAsset SplitMatrix;
	public TextAsset Localization;
	public TextAsset PositionToTest;
	public List<OilData> OilDatas = new List<OilData>();
	public Object OilFolder;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
