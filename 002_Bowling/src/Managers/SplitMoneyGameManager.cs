/*
 * Client side of the split money game. Methods in the Sends region each put one operation code,
 * plus arguments where needed, under OperationCode.SPLIT_GAME. Methods in the Returns region are
 * called with server replies, decode byte payloads with FastSerialize and raise the matching
 * events. The only state held here is a read-once new-split flag and a prize store. The prize
 * store is created on first use, filled by level-up and prize replies, and read or cleared by
 * callers. Some replies fan out to two events in a fixed order, for example canContinueGame(true)
 * before isGameStatusReturn.
 */
using System.Collections.Generic;
using Models;
using FSerialize;


namespace Managers{
	
	public static class SplitMoneyGameManager {

		#region Event's
		public static event System.Action<int, int, int> gameCountExist;
		public static event System.Action<int> startSplitGame;
		public static event System.Action noSplitPoint;

		public static event SplitsGameIdSended splitsIdSended;
		public static event System.Action<bool> canContinueGame;
		public static event System.Action<bool> canContinuePausedGame;
		public static event System.Action<int, mdl_Split_Money_Statistic> endGameResult;
		public static event System.Action<List<int>, List<bool>, List<int>, int> IsReconnectComplit;
		public static event System.Action<List<int>> last_no_down_split;
		public static event System.Action setSplit;
		public static event System.Action<int> curent_point;
		public static event dSendSplitMoneyGame isGameStatusReturn;
		public static event dSendSplitMoneyGame isGameStatusPausedReturn;
		public static event System.Action<bool> isNewGameSplitAdd;
		public static event System.Action splitGameIsPaused;
		public static event System.Action<int> playerLevelIsChenged;
		public static event System.Action<int> isPrizeRecived;

		public static event System.Action<mdl_Split_Money_Statistic> playerSplitGameStat;
		#endregion

		/// <summary>
		/// Written by every new-split reply, including false, so a later false overwrites an unread
		/// true.
		/// </summary>
		static bool _isNewAdd;
		/// <summary>
		/// Read-once: after a reply with true, the first read returns true and clears the flag, so
		/// the next read returns false.
		/// </summary>
		public static bool IsNewAdd{
			get{ if(_isNewAdd){
					_isNewAdd = false;
					return true;
				} 
				return false;
			}
		}

		#region Sends
		public static void GetEnableGameCount(){
			var data = new Dictionary<byte, object>{{1,SplitMoneyGame.SMG_GET_ENABLE_PLAYE}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void TryStartSplitGame(){
			var data = new Dictionary<byte, object>{{1,SplitMoneyGame.SMG_GET_F_RANDOM}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		[System.Obsolete("Method is deprecated")]
		public static void EndGameStage(List<int> ys, List<int> ns){
			
		}

		/// <summary>
		/// Key 2 holds the split id and key 3 whether it was knocked down.
		/// </summary>
		public static void SetSplit(int splitId, bool isDowned){
			var data = new Dictionary<byte, object>{{1,SplitMoneyGame.SMD_SET_SPLIT},
													{2,splitId},
													{3,isDowned}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void EndAllGame(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMG_END_SPLIT_GAME}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void GetLastNoDownSplit(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_GET_LAST_SPLIT}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		/// <summary>
		/// isReconnect goes as key 2.
		/// </summary>
		public static void TryContinueGame(bool isReconnect){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_CONT_GAME},
													{2,isReconnect}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void GetCurentPoint(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_GET_CURENT_POINT}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void GetGameStatus(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_GET_SPLIT_GAME_STATUS}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void SetPause(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_SET_PAUSE}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void ContinueSplitGame(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_CONTINUE_GAME}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}

		public static void GetGameSplitStatistic(){
			var data = new Dictionary<byte, object>{{1, SplitMoneyGame.SMD_GET_LEVEL_STAT}};
			Connector.Sender((int)OperationCode.SPLIT_GAME, data);
		}
		#endregion

		#region Returns
		public static void _Returned_EnableGameCount(int count, int timeToNext, int buyCount){
			if(gameCountExist != null) gameCountExist(count, timeToNext, buyCount);
		}

		public static void _Returned_StartGame(int gameIndex){
			if(startSplitGame != null) 
				startSplitGame(gameIndex);
		}

		/// <summary>
		/// The payload decodes to a list of split ids, which is forwarded together with the level.
		/// </summary>
		public static void _Returned_Splits_ID(byte[] date, int lvl){
			var list = FastSerialize.DeSerializeList<int>(date);
			if(splitsIdSended != null)
				splitsIdSended(list, lvl);
		}

		public static void _Returned_End_Game(int winMoney, byte[] date){
			var statistic = FastSerialize.DeSerialize<mdl_Split_Money_Statistic>(date) as mdl_Split_Money_Statistic;
			if(endGameResult != null)
				endGameResult(winMoney, statistic);
		}

		public static void _Returned_Last_Game_Split(byte[] date){
			var list = FastSerialize.DeSerializeList<int>(date);
			if(last_no_down_split != null) last_no_down_split(list);
		}

		public static void _Returned_SetSplit(){
			if(setSplit != null) setSplit();
		}

		/// <summary>
		/// date, dateId and dateAction decode to the point list, id list and bool action list. They
		/// are handed on as (ids, actions, points, lvl), not in arrival order.
		/// </summary>
		public static void _Returned_Continue_Game(byte[] date, int lvl, byte[] dateId, byte[] dateAction, int gameIndex){
			var list = FastSerialize.DeSerializeList<int>(date);
			var listId = FastSerialize.DeSerializeList<int>(dateId);
			var listAct = FastSerialize.DeSerializeList<bool>(dateAction);

			UnityEngine.Debug.Log("RECONNECT COMPLITE CALL");
			// startSplitGame handlers run before IsReconnectComplit handlers, so a game index is
			// announced before the restored split state.
			if(startSplitGame != null) 
				startSplitGame(gameIndex);
			if(IsReconnectComplit != null) IsReconnectComplit(listId, listAct, list, lvl);
		}

		/// <summary>
		/// Shares canContinueGame with the status reply: false here, true there.
		/// </summary>
		public static void _Returned_No_Game_Start(){
			if(canContinueGame != null) canContinueGame(false);
		}

		public static void _Returned_Curent_Point(int point){
			if(curent_point != null) curent_point(point);
		}

		public static void _Returned_No_Point(){
			if(noSplitPoint != null) noSplitPoint();
		}

		public static void _Returned_Split_Game_Status(int gameCount, int curentPoint, int curentLvl, int gameIndex, SplitMoneyGameType gtype){
			if(canContinueGame != null) canContinueGame(true);
			if(isGameStatusReturn != null) isGameStatusReturn(gameCount, curentPoint, curentLvl, gameIndex, gtype);
		}

		/// <summary>
		/// The paused status uses its own pair of events, so listeners of the unpaused status are
		/// not triggered.
		/// </summary>
		public static void _Returned_Split_Game_Statuss_Paused(int gameCount, int curentPoint, int curentLvl, int gameIndex, SplitMoneyGameType gtype){
			if(canContinuePausedGame != null) canContinuePausedGame(true);
			if(isGameStatusPausedReturn != null) isGameStatusPausedReturn(gameCount, curentPoint, curentLvl, gameIndex, gtype);
		}

		public static void _Returned_NewSplitGameAdd(bool isNew){
			Logger.Global.LogInfo("Has new split: {0}", isNew);
			_isNewAdd = isNew;
			if(isNewGameSplitAdd != null) isNewGameSplitAdd(isNew);
		}

		public static void _Returned_SplitGameIsPaused(){
			if(splitGameIsPaused != null) splitGameIsPaused();
		}

		public static void _Returned_GetGameSplitStatistic(byte[] date){
			var lst = FastSerialize.DeSerialize<mdl_Split_Money_Statistic>(date) as mdl_Split_Money_Statistic;
			if(playerSplitGameStat != null) playerSplitGameStat(lst);
		}
		#endregion


		/// <summary>
		/// Null until IsPrizeExist or a level or prize reply creates it through CeckPrizesExist.
		/// </summary>
		static mdl_Split_Money_Prize_Beckap _prizes = null;
		public static SMGP_Status IsPrizeExist{
			get{
				CeckPrizesExist();
				return _prizes.IsExist;
			}
		}

		public static List<int> GetPrizes(){
			return _prizes.GetPrizes();
		}

		static void CeckPrizesExist(){
			if(_prizes == null){
				_prizes = new mdl_Split_Money_Prize_Beckap();
			}
		}

		public static void RemovePrizes(){
			_prizes.RemovePrize();
		}

		/// <summary>
		/// Any exception from the prize store is caught and logged, so the level is still set on
		/// PlayerManager before playerLevelIsChenged fires.
		/// </summary>
		public static void _Returned_Player_Level(int currentLvl){
			try{
			CeckPrizesExist();
			_prizes.AddLevelUp();
			}catch{
				UnityEngine.Debug.Log("ERROR ADD PRIZE");
			}
			PlayerManager.setLevel(currentLvl);
			if(playerLevelIsChenged != null) playerLevelIsChenged(currentLvl);

		}

		/// <summary>
		/// As with level-up, a prize-store failure is logged and isPrizeRecived is still raised.
		/// </summary>
		public static void _Returned_PrizeAdded(int prizeId){
			try{
			CeckPrizesExist();
			_prizes.AddPrize(prizeId);
			}catch{
				UnityEngine.Debug.Log("ERROR ADD PRIZE");
			}
			if(isPrizeRecived != null) isPrizeRecived(prizeId);
		}


	}
}
