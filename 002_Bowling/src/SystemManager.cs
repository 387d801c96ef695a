/*
 * Keeps the server clock from a DATETIME request. The reply stores the server time, the local time
 * it arrived and the offset between the client's UTC clock and the server's. Readers use these
 * values for the raw, elapsed or corrected time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Managers;



public static class SystemManager 
{

	static DateTime ServerDateTime;
	static DateTime _localTimeAtServerTimeReceiving;
	static TimeSpan _clientToServerCorrection;
	public static event System.Action receiveServerDT;

	public static DateTime GetServerTime(){
		return ServerDateTime;
	}
	/// <summary>
	/// Before any reply, the stored local time is default(DateTime), so this returns a very large
	/// span.
	/// </summary>
	public static TimeSpan GetTimeSinceServerSync()
	{		
		return DateTime.Now - _localTimeAtServerTimeReceiving;
	}

	public static void _Returned_ServerDateTiem(long sdt){
		ServerDateTime = DateTime.FromBinary(sdt);
		_localTimeAtServerTimeReceiving = DateTime.Now;
		// Example: client at 12:00:05 UTC and server at 12:00:00 UTC give +5 s, which
		// GetClientCorrectedTime subtracts.
		_clientToServerCorrection = System.DateTime.UtcNow - ServerDateTime.ToUniversalTime();
		Debug.Log("SERVER time recived " + ServerDateTime.ToUniversalTime());
		if(receiveServerDT != null) receiveServerDT();
	}

	public static void GetServerDateTime(){
		var data = new Dictionary<byte, object>{{1, SYSTEM.DATETIME}};
		Connector.Sender((int)OperationCode.SYSTEM, data);
	}

	public static DateTime GetClientCorrectedTime(){

		return System.DateTime.UtcNow - _clientToServerCorrection;
	}
}
