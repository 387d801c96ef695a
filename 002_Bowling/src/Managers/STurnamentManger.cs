/*
 * Tracks this client's tournament state and trades it with the server. Public methods send keyed
 * requests under OperationCode.TUR, and the _Returned_ and _EReturned_ methods take server
 * replies, update the shared static flags, data and room id, then raise events for listeners. A
 * search starts with StartFindTur, which first checks the balance against the bet. The search
 * reply sets isTurnametnFind, and a start or reconnect reply stores the deserialized tournament
 * and sets isTurnametnPlay. Room-win messages move winners into their next rooms. An exit reply, a
 * tournament win or a server disconnect clears the flags.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Models;
using Managers;
using FSerialize;
using Parser;
using Common;


namespace Managers
{
	public static class STurnamentManager
	{
		#region Event's

		public static event System.Action<int> isTurFindStayReciver;
		public static event System.Action isTurFindStopReciver;

		public static event System.Action isTurnamentEnded;
		public static event System.Action isTurnamentEndedManual;

		public static event System.Action<int> isTurnamentRoomPlayerChenged;
		public static event System.Action<STAY_GAME_CODE> isTurStayReciver;

		public static event ActionEventHandler isTurStartReciver;
		public static event ActionEventHandler isTurReconnectReciver;

		/// <summary>
		/// Subscribers get pId before msg, the reverse of the order in which _EReturned_SendMSG
		/// receives them.
		/// </summary>
		public static event TurnamentMSGEventHandler turnamentMSG;

		public static event System.Action turnamentStatisticLoad;

		public static event System.Action<int> isTurnamentCanReconnect;
		public static event System.Action cantReconnectTurnament;

		#endregion
		/// <summary>
		/// Set by the search reply; cleared by the stop or exit reply, by tournament close, or by
		/// disconnect.
		/// </summary>
		public static bool isTurnametnFind = false;
		public static bool isTurnametnPlay = false;
		/// <summary>
		/// Yields null whenever isTurnametnPlay is false. After a disconnect, which clears the flag
		/// but not _curentTurnaments, callers therefore still see null.
		/// </summary>
		public static Mdl_STurnament_Data tur{
			get{
				if(isTurnametnPlay && _curentTurnaments != null)
					return _curentTurnaments;
				return null;
			}
		}
		private static Mdl_STurnament_Data _curentTurnaments = null;

		public static mdl_STurnament_Statistic StStat = new mdl_STurnament_Statistic();
		/// <summary>
		/// Index into turnament_room. It moves to the next room when this client wins a room, is
		/// sent by RedyToNextPlay, and is reset to 0 on disconnect.
		/// </summary>
		public static int CurentPlayerRoomId = 0;

		/// <summary>
		/// Runs once, on first use of the class, so the disconnect reset is hooked only after
		/// something has touched this class.
		/// </summary>
		static STurnamentManager(){
			Connector.serverDisconnected += OnDisconnect;
		}

		static ActionEventHandler sx;

		static void OnDisconnect(){
			isTurnametnFind = false;
			isTurnametnPlay = false;
			CurentPlayerRoomId = 0;
		}


		/// <summary>
		/// Unauthorized callers get no event at all. CT_GAME compares coins with bet, and CT_GAME1
		/// compares chips with bet1. For example, with bet 100 and 80 coins, nothing is sent and
		/// SGC_NO_MONEY is raised. Any other cost type also ends in the no-money branch.
		/// </summary>
		public static void StartFindTur(int turId, COST_TYPE ct){
			if(!PlayerManager.isPlayerAuthorized)
				return;
			if(ct == COST_TYPE.CT_GAME && PlayerManager.getCoins() >= RoomParser.tur_date_dic[turId].bet){
				FindTournament(turId, ct);
			}
			else if(ct == COST_TYPE.CT_GAME1 && PlayerManager.getChips() >= RoomParser.tur_date_dic[turId].bet1){
				FindTournament(turId, ct);
			}
			else{
				if(isTurStayReciver != null) isTurStayReciver(STAY_GAME_CODE.SGC_NO_MONEY);
				Loger.Log("NO MONEY");
				
			}

		}

		/// <summary>
		/// Keys: 1 is the tournament op code, 2 the tournament id, 3 the cost type as int.
		/// </summary>
		static void FindTournament(int turId, COST_TYPE ct){
			var data = new Dictionary<byte, object>{{1, Tur_Code.T_TRY_SEARCH_TUR},
				{2, turId},
				{3, (int)ct}};
			Connector.Sender((int)OperationCode.TUR, data);
		}

		internal static void _Returned_StartFindTur(int countInTurnament){
			isTurnametnFind = true;
			if(isTurFindStayReciver != null) isTurFindStayReciver(countInTurnament);
		}

		/// <summary>
		/// Sends a stop-search request only while searching and not yet playing; in every other
		/// case it sends an exit. Flags change only when the reply arrives.
		/// </summary>
		public static void StopFindTur(){
			if(!isTurnametnPlay){
				if(isTurnametnFind){
					var data = new Dictionary<byte, object>{{1, Tur_Code.T_STOP_SEARCH_TUR}};
					Connector.Sender((int)OperationCode.TUR, data);
				}
				else{
					ExitTurnament();
				}
			}
			else{
				ExitTurnament();
			}
		}

		internal static void _Returned_StopFindTur(){
			isTurnametnFind = false;
			if(isTurFindStopReciver != null) isTurFindStopReciver();
		}

		public static void ExitTurnament(){
			var data = new Dictionary<byte, object>{{1, Tur_Code.T_EXIT}};
			Connector.Sender((int)OperationCode.TUR, data);
		}

		/// <summary>
		/// Raises isTurnamentEndedManual, whereas the tournament-win path raises isTurnamentEnded.
		/// </summary>
		internal static void _Returned_ExitTurnament(){
			isTurnametnFind = false;
			isTurnametnPlay = false;
			_curentTurnaments = null;
			if(isTurnamentEndedManual != null) isTurnamentEndedManual();
		}

		static void TurnamentClose(){
			Debug.Log("Tournament is closing");
			isTurnametnFind = false;
			isTurnametnPlay = false;
			_curentTurnaments = null;
			if(isTurnamentEnded != null) isTurnamentEnded();
		}

		/// <summary>
		/// isReconnect travels as key 2 so the server can tell a reconnect attempt from a decline.
		/// </summary>
		public static void TryReconnected(bool isReconnect){
			var data = new Dictionary<byte, object>{{1, Tur_Code.T_TRY_RECONNECT}, {2, isReconnect}};
			Connector.Sender((int)OperationCode.TUR, data);
		}

		public static void RedyToNextPlay(){
			var data = new Dictionary<byte, object>{{1, Tur_Code.T_REDY_TO_NEXT_PLAY}, {2, CurentPlayerRoomId}};
			Connector.Sender((int)OperationCode.TUR, data);
		}


		/// <summary>
		/// If deserialization yields null, isTurnametnPlay still becomes true, but tur returns null
		/// because the stored data is null.
		/// </summary>
		public static void _EReturned_TurnamentStart(byte[] turnamentDate){
			var turDate = new Mdl_STurnament_Data().BeckDeSerialize<Mdl_STurnament_Data>(turnamentDate) as Mdl_STurnament_Data;
			_curentTurnaments = turDate;
			
			if(_curentTurnaments != null)
				Debug.Log(_curentTurnaments.turnament_room.Count);
			isTurnametnPlay = true;
			if(isTurStartReciver != null) isTurStartReciver();
			Loger.Log("Turnament Start");
		}



		/// <summary>
		/// A positive id means a tournament can be rejoined; zero or negative raises
		/// cantReconnectTurnament.
		/// </summary>
		public static void _Returned_TurnamentCanReconnect(int turId){
			if(turId > 0){
				if(isTurnamentCanReconnect != null) isTurnamentCanReconnect(turId);
			}else{
				if(cantReconnectTurnament != null) cantReconnectTurnament();
			}
		}

		public static void _Returned_TurnamentReconnect(byte[] turnamentDate){
			var turDate = new Mdl_STurnament_Data().BeckDeSerialize<Mdl_STurnament_Data>(turnamentDate) as Mdl_STurnament_Data;
			_curentTurnaments = turDate;

			if(_curentTurnaments != null)
				Debug.Log(_curentTurnaments.turnament_room.Count);
			
			isTurnametnPlay = true;
			if(isTurReconnectReciver != null) isTurReconnectReciver();
			Loger.Log("Turnament Recconnect");
		}

		/// <summary>
		/// Only the listed message types act; any other type is ignored. In WINER_ROOM, msg carries
		/// the winner's id.
		/// </summary>
		public static void _EReturned_SendMSG(Game_MSG_Type type, int roomIndex, int msg, int pId){
			Loger.Log("TYPE - " + type + " ROOM - " + roomIndex + " MSG - " + msg);
			switch(type){
				case(Game_MSG_Type.WINER_ROOM):
					_curentTurnaments.turnament_room[roomIndex].isGameEnd = true;
					_curentTurnaments.turnament_room[roomIndex].winer_id = msg;
					// The winner is moved into the next room, which becomes this client's current room
					// when this client won; a final room advances nobody.
					if(!_curentTurnaments.turnament_room[roomIndex].isFinalRoom){
						// Example: room 0 has next_index_room 4 and msg is 17. Player 17 joins
						// room 4's players, and if 17 is the local player, CurentPlayerRoomId
						// becomes 4.
						_curentTurnaments.turnament_room[_curentTurnaments.turnament_room[roomIndex].next_index_room].players.Add(msg);
						if(msg == PlayerManager.PlayerIdentifier())
						CurentPlayerRoomId = _curentTurnaments.turnament_room[roomIndex].next_index_room;

						Loger.Log("Next room id - " + _curentTurnaments.turnament_room[roomIndex].next_index_room + " add - " + msg);
					}
					if(turnamentMSG != null) turnamentMSG(type, roomIndex, pId, msg);

					break;
				case(Game_MSG_Type.WINER_TUR):
					// Listeners are told before TurnamentClose clears the data, so tur is still
					// readable in their handlers.
					if(turnamentMSG != null) turnamentMSG(type, roomIndex, pId, msg);
					TurnamentClose();
					break;
				case(Game_MSG_Type.TIME_SEND):
					if(turnamentMSG != null) turnamentMSG(type, roomIndex, pId, msg);
					break;
				case(Game_MSG_Type.GAME_START):
					if(turnamentMSG != null) turnamentMSG(type, roomIndex, pId, msg);
					break;
				case(Game_MSG_Type.EXIT_TUR):
					if(turnamentMSG != null) turnamentMSG(type, roomIndex, pId, msg);
					break;


			}
		}

		public static void GetTurnamentStat(){
			var data = new Dictionary<byte, object>{{1, Tur_Code.T_GET_STAT}};
			Connector.Sender((int)OperationCode.TUR, data);
		}

		/// <summary>
		/// Only raises the event; it sends nothing to the server.
		/// </summary>
		public static void LoadTurStatistic(){
			if(turnamentStatisticLoad != null) turnamentStatisticLoad();
		}

		internal static void _Returned_PlayerInFindedRoomChenged(int count){
			if(isTurnamentRoomPlayerChenged != null) isTurnamentRoomPlayerChenged(count);
		}

		public static void _Returned_StayPlayCode(STAY_GAME_CODE code){
			if(isTurStayReciver != null) isTurStayReciver(code);
		}

	}


}
