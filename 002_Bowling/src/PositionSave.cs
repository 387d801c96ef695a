/*
 * Remembers a saved ball position per inventory id, oil pattern and spin type, in a static
 * dictionary from inventory id to a list of entries. Both public accessors load the dictionary
 * from CrossPrefs on first use, and every add writes all of it back. The index key
 * "balls_positionSave" lists the inventory ids separated by ';', and each entry's fields sit under
 * "ball_<id>_positionSave_<i>" plus a suffix, with i counting up from 0 within each id's list.
 */
using Models;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PositionSave
{
	public static bool isLoaded = false;
	public int oil_id;
	public Vector3 position;
	public int laneID;
	public int playerID;
	public SpinType type;

	public static Dictionary<int, List<PositionSave>> positionDictionary = new Dictionary<int, List<PositionSave>>();

	public PositionSave()
	{
	}

	public static Vector3 getSavedPosition(int playerID, int inv_id, mdl_Item_Ball bd)
	{
		// Matches on GameParams.OIL_SELECTED and the item's spin type only; with no match, or no
		// list for inv_id, it returns Vector3.zero.
		if(!isLoaded)
		{
			loadPosition();
			isLoaded = true;
		}
		Vector3 ret = Vector3.zero;
		if(positionDictionary.ContainsKey(inv_id))
		{
			var list = positionDictionary[inv_id];
			for(int i=0; i < list.Count; i++)
			{
				PositionSave p = list[i];
				if(p.oil_id == GameParams.OIL_SELECTED && p.type == bd.spinType)
				{
					ret = p.position;
					break;
				}
			}
		}

		return ret;
	}

	public static void addSavedPosition(Vector3 v, int playerID, int inv_id, mdl_Item_Ball bd)
	{
		if(!isLoaded)
		{
			loadPosition();
			isLoaded = true;
		}
		List<PositionSave> values;
		if(positionDictionary.ContainsKey(inv_id))
		{
			values = positionDictionary[inv_id];
		}
		else
		{
			values = new List<PositionSave>();
			positionDictionary.Add(inv_id, values);			
		}

		// i ends at values.Count when nothing matched, which the next test uses to choose between
		// appending and overwriting.
		int i =0;
		for(i=0; i < values.Count; i++)
		{
			PositionSave p = values[i];
			if(p.oil_id == GameParams.OIL_SELECTED && p.type == bd.spinType)
			{
				// this element already exists - rewrite its value
				break;
			}
		}

		if(i == values.Count)
		{
			PositionSave newSave = new PositionSave();
			newSave.oil_id = GameParams.OIL_SELECTED;
			newSave.position = v;
			// New entries always get lane 0.
			newSave.laneID = 0;
			newSave.type = bd.spinType;
			newSave.playerID = playerID;
			values.Add(newSave);
		}
		else
		{
			PositionSave oldSave = values[i];
			oldSave.position = v;
		}

		savePosition();
	}

	public static void savePosition()
	{
		string keysToIndex = string.Empty;
		foreach(KeyValuePair<int, List<PositionSave>> pair in positionDictionary)
		{
			int inv_id = pair.Key;
			List<PositionSave> ocurences = pair.Value;
			for(int i=0; i < ocurences.Count; i++)
			{
				PositionSave s = ocurences[i];
				savePositionState("ball_" + inv_id + "_positionSave_" + i, s);
			}
			// The index ends with ';', as in "4;7;", so the empty last piece after Split fails
			// TryParse and is skipped on load.
			keysToIndex += inv_id + ";";
		}
		Debug.Log("Saving " + keysToIndex);
		CrossPrefs.SetString("balls_positionSave", keysToIndex);
	}

	public static void loadPosition()
	{
		positionDictionary = new Dictionary<int, List<PositionSave>>();
		string saveString = CrossPrefs.GetString("balls_positionSave", string.Empty);
		Debug.Log("str "+ saveString);
		string[] keyIndex = saveString.Split(new char[]{';'});
		foreach(string keyID in keyIndex)
		{
			int id = 0;
			if(Int32.TryParse(keyID, out id))
			{
				bool readed = true;
				int i = 0;
				// Reads entries 0, 1, 2… until one has no stored playerID; a gap in the numbering
				// ends the scan, and so would an entry saved with playerID -1.
				while(readed)
				{
					string key_id = "ball_" + id + "_positionSave_" + i;
					if(CrossPrefs.GetInt(key_id + "_playerID", -1) != -1)
					{
						PositionSave pos = loadPositionState(key_id);
						if(!positionDictionary.ContainsKey(id))
						{
							positionDictionary.Add(id, new List<PositionSave>());
						}
						List<PositionSave> values = positionDictionary[id];
						values.Add(pos);
					}
					else
					{
						readed = false;
					}
					i++;
				}
			}
			
		}
	}

	public static PositionSave loadPositionState(string key)
	{
		PositionSave s = new PositionSave();
		s.oil_id = CrossPrefs.GetInt(key + "_oil", -1);
		s.laneID = CrossPrefs.GetInt(key + "_lane", -1);
		s.type = (SpinType)CrossPrefs.GetInt(key + "_spin", 0);
		s.playerID = CrossPrefs.GetInt(key + "_playerID", -1);
		BallDescription.getSavedVector(ref s.position, key + "_pos");
		return s;
	}

	public static void savePositionState(string key, PositionSave s)
	{
		CrossPrefs.SetInt(key + "_oil", s.oil_id);
		CrossPrefs.SetInt(key + "_lane", s.laneID);
		CrossPrefs.SetInt(key + "_spin", (int)s.type);
		CrossPrefs.SetInt(key + "_playerID", s.playerID);
		BallDescription.saveVector(s.position, key + "_pos");
	}
}
