/*
 * Describes one pin leave: ten pin flags, split and entry markers, name, number, and a difficulty
 * starting at -1.
 */
using UnityEngine;

public class KegsAwailable
{
	public bool[] kegs;
	public bool isSplit;
	public string name;
	public bool entered;
	public int number;
	public int difficulty;
	
	public KegsAwailable()
	{
		kegs = new bool[10];
		for(int i=0; i < kegs.Length; i++)
		{
			kegs[i] = false;
		}
		isSplit = false;
		name = "NO NAME";
		entered = false;
		difficulty = -1;
	}
};
