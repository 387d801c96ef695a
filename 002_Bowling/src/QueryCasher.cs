/*
 * Keeps a queue of item operations keyed by base_ide and saves it to PlayerPrefs under
 * "QUERY_STORAGE" as a FastSerialize string after every change. loadCashed restores the queue, and
 * submitCashed replays RELEASE entries through ItemManager, then empties and saves it.
 */
using UnityEngine;
using System.Collections.Generic;
using Models;
using FSerialize;

public class QueryCash
{
	public mdl_Item itm;
	public QUERY_TYPE query;

}

public static class QueryCasher
{

	private static Dictionary<int, QueryCash> cash = new Dictionary<int, QueryCash>();

	/// <summary>
	/// One entry per base_ide is kept; a repeat with the same query type reuses the stored entry
	/// and replaces its item.
	/// </summary>
	public static void cashItem (mdl_Item ball, QUERY_TYPE query){
		
		QueryCash nc;
		if(cash.ContainsKey(ball.base_ide)){
			QueryCash qc = cash[ball.base_ide];
			if(qc.query == query){
				nc = qc;
			}
			else{
				nc = new QueryCash();
			}
		}
		else{
			nc = new QueryCash();
		}

		nc.itm = ball;
		nc.query = query;

		if(!cash.ContainsKey(ball.base_ide)) cash.Add(ball.base_ide, nc);

		saveCashed();
	}

	public static void submitCashed(){
		// Only RELEASE entries are acted on; any other query type is dropped when the queue is
		// cleared below.
		foreach(var cs in cash){
			QueryCash value = cs.Value;

			switch(value.query){
				case(QUERY_TYPE.RELEASE):
					// A RELEASE entry must hold an mdl_Item_Ball, or this cast throws
					// InvalidCastException.
					mdl_Item_Ball mb = (mdl_Item_Ball)value.itm;
					ItemManager.ApplyReleaseToBall(mb.base_ide, mb.axisTilt, mb.axisRotation, mb.RPM, mb.spinType);
				break;
			}
		}

		cash = new Dictionary<int, QueryCash>();
		saveCashed();
	}

	public static void saveCashed(){
		string str = FastSerialize.SerializeToStr(cash);
		Debug.Log("SAVED CASH " + str);
		PlayerPrefs.SetString("QUERY_STORAGE", str);
	}

	public static void loadCashed(){
		string str = PlayerPrefs.GetString("QUERY_STORAGE", string.Empty);
		Debug.Log("LOADED CASH " + str);
		// A missing or empty stored string yields an empty queue.
		if(!string.IsNullOrEmpty(str))
		cash = FastSerialize.DeSerializeDict<int, QueryCash>(str);else{
			cash = new Dictionary<int, QueryCash>();
		}
	}


}
