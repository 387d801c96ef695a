/*
 * Coordinates reconnection by counting responses from the game, tournament and split-money
 * managers. OnEnable zeroes the counter and subscribes. A reconnect request, a reconnect failure,
 * a tournament can or can't reconnect, and either split continue event each add one, and
 * reconnectComplite fires when the count hits exactly reconnectSequenceEnd. Reconnect data is kept
 * in static fields so other code can read it, and OpenReconnectWnd uses it to resume split,
 * tournament and game sessions. A server disconnect resets the state and counter, and in compete
 * mode returns the player to the floating menu.
 */
using UnityEngine;
using Bowling;
using Managers;
using Managers.Bowling;

public class ReconnectManager : MonoBehaviour {

	/// <summary>
	/// Snapshot from a split-money status reply; while set, OpenReconnectWnd tries to start the
	/// splits game.
	/// </summary>
	public class SplitReconnectData
	{
		public int gameCount;
		public int money;
		public int curLevel;
		public int gameId;

		public SplitReconnectData(int gc, int m, int cl, int game_id){ gameCount = gc; money = m; curLevel = cl; gameId = game_id;}
	}

	/// <summary>
	/// Tournament room from a can-reconnect reply; cleared once OpenReconnectWnd has used it.
	/// </summary>
	public class TourneyReconnectData
	{
		public int tourneyRoom;

		public TourneyReconnectData(int room){ tourneyRoom = room; }
	}

	public enum ReconnectState
	{
		NO_RECONNECT = 0,
		RECONNECTING = 1,
		SPLIT_MONEY_NOTCASHED = 2,
		RECONNECTED = 3
	}

	public RunPsycsTest dataObject;

	public static Models.mdl_Reconnect_Request request;
	public static SplitReconnectData splitReconnect;
	public static TourneyReconnectData tourneyReconect;
	bool doSwitchToButtom = false, leaveMode = false;
	/// <summary>
	/// Responses counted since the last enable or server disconnect.
	/// </summary>
	static int reconnectCount;
	public static ReconnectState reconnectState = ReconnectState.NO_RECONNECT;
	/// <summary>
	/// Three responses make up a full sequence.
	/// </summary>
	static int reconnectSequenceEnd = 3;

	public static event System.Action reconnectComplite;

	/// <summary>
	/// True only at exactly three; a fourth response makes it false again.
	/// </summary>
	public static bool isAllReconnectsRecived()
	{
		return (reconnectCount == reconnectSequenceEnd);
	}

	void ReconnectReqest(Models.mdl_Reconnect_Request req)
	{
		reconnectCount++;

		Debug.Log ("RECONNECT REQUEST RECIVED");
		// The request is stored before the completion event fires, so its listeners see it.
		request = req;
		reconnectState = ReconnectState.RECONNECTING;
		if (reconnectCount == reconnectSequenceEnd && reconnectComplite != null)
			reconnectComplite ();

		// Runs on every request, even before the other responses have arrived.
		OpenReconnectWnd();
	}

	void OpenHomePageWithDisconnect()
	{

		// A player in replay mode has replay state reset before the menu is shown.
		if(GameParams.playerLocation == PLAYER_STATE.REPLAYER)
		   dataObject.resetAfterMultiplayerReplay();

        dataObject.floatingMenuManager.activateFloatingMenu(true);
	}

	void OpenReconnectWnd()
	{
		doSwitchToButtom = false;

		// Split resumption is attempted first, independent of the game and tournament branches.
		if (splitReconnect != null)
			ClientGetMoneyManager.tryStartSplitsGame ();
		
		    
		if (tourneyReconect != null) {
			STurnamentManager.TryReconnected (true);

			// With a tournament pending, the game reconnect is also tried, then both are cleared
			// so another call does not repeat them.
			if (request != null)
				BowlingGameManager.TryReconnectGame (true);

			request = null;
			tourneyReconect = null;
		} else if (request != null)
			BowlingGameManager.TryReconnectGame (true);

	}

	void OnEnable()
	{
		reconnectCount = 0;
		BowlingGameManager.isReconnectRequest += ReconnectReqest;
		BowlingGameManager.isReconnectFail += HandleisReconnectFail;
		BowlingGameManager.isGameFindReciver += HandleisGameFindReciver;
		STurnamentManager.isTurnamentCanReconnect += HandleisTurnamentCanReconnect;
		STurnamentManager.cantReconnectTurnament += HandlecantReconnectTurnament;
		Connector.serverDisconnected += HandleserverDisconnected;
		SplitMoneyGameManager.canContinueGame += HandlecanContinueGame;
		SplitMoneyGameManager.canContinuePausedGame += HandlecanContinueGame;
		SplitMoneyGameManager.isGameStatusReturn += HandleisGameStatusReturn;

	}

	void HandleisGameFindReciver (int obj)
	{
		// Finding a game while a request is pending completes the reconnect and drops the request.
		if (request != null) {
			reconnectState = ReconnectState.RECONNECTED;
			request = null;
		}
	}

	void HandlecantReconnectTurnament ()
	{
		reconnectCount+=1;
		if (reconnectCount == reconnectSequenceEnd && reconnectComplite != null)
			reconnectComplite ();
	}


	void HandleisReconnectFail ()
	{
        
		// The lobby opens only if a reconnect was actually in progress.
		if (request != null && reconnectState == ReconnectState.RECONNECTING) {

            dataObject.floatingMenuManager.showWindow(typeof(Bowling.GUI.MainLobbyManager));
		}
        
        request = null;
		// With tournament data pending, the state is kept so the tournament path can still resume.
		if(tourneyReconect==null)
			reconnectState = ReconnectState.NO_RECONNECT;

		reconnectCount+=1;
		if (reconnectCount == reconnectSequenceEnd && reconnectComplite != null)
			reconnectComplite ();

	}

	void HandleisTurnamentCanReconnect (int obj)
	{
		tourneyReconect = new TourneyReconnectData(obj);

		reconnectCount+=1;
		if (reconnectCount == reconnectSequenceEnd && reconnectComplite != null)
			reconnectComplite ();
	}


	void HandleserverDisconnected ()
	{
		// Zeroing the count lets the next login start a new three-response sequence. Only the
		// HOTSPLITS and COMPETE cases below take any action.
		reconnectState = ReconnectState.NO_RECONNECT;
		reconnectCount = 0;

		switch (GameParams.getGameMode()) {
		case GameModes.NONE:
			switch (GameParams.playerLocation) {
			case PLAYER_STATE.UPPER_SCREEN:
				break;
			case PLAYER_STATE.BALL_RETURNER:
				break;
			case PLAYER_STATE.BUTTOM_MONITOR:
				break;
			case PLAYER_STATE.START_POS:
				break;
			}
			break;
		case GameModes.FUN:
			switch (GameParams.playerLocation) {
			case PLAYER_STATE.BALL_RETURNER:
				break;
			case PLAYER_STATE.BUTTOM_MONITOR:
				break;
			case PLAYER_STATE.UPPER_SCREEN:
				break;
			case PLAYER_STATE.START_POS:
				break;
			}
			break;
		case GameModes.HOTSPLITS:
			leaveMode = true;
			break;
		case GameModes.TRAIN:
			switch (GameParams.playerLocation) {
			case PLAYER_STATE.BALL_RETURNER:
				break;
			case PLAYER_STATE.BUTTOM_MONITOR:
				break;
			case PLAYER_STATE.UPPER_SCREEN:
				break;
			case PLAYER_STATE.START_POS:
				break;
			}
			break;
		case GameModes.COMPETE:
			OpenHomePageWithDisconnect ();			
			break;
		}
	}

	/// <summary>
	/// Both the continue and the paused-continue events count as one response each.
	/// </summary>
	void HandlecanContinueGame (bool obj)
	{
		reconnectCount+=1;
		if (reconnectCount == reconnectSequenceEnd && reconnectComplite != null)
			reconnectComplite ();

	}

	void HandleisGameStatusReturn (int gameCount, int money, int curLevel, int gameID, Managers.SplitMoneyGameType gtype)
	{
		// A status reply does not count toward the sequence; it marks reconnecting and stores the
		// split data for OpenReconnectWnd.
		reconnectState = ReconnectState.RECONNECTING;
		doSwitchToButtom = true;
		splitReconnect = new SplitReconnectData(gameCount,money,curLevel,gameID);
	}

	void OnDisable()
	{
		// Unsubscribing stops the static events from calling this component after it is disabled.
		BowlingGameManager.isReconnectRequest -= ReconnectReqest;
		BowlingGameManager.isReconnectFail -= HandleisReconnectFail;
		BowlingGameManager.isGameFindReciver -= HandleisGameFindReciver;
		STurnamentManager.isTurnamentCanReconnect -= HandleisTurnamentCanReconnect;
		STurnamentManager.cantReconnectTurnament -= HandlecantReconnectTurnament;

		Connector.serverDisconnected -= HandleserverDisconnected;
		SplitMoneyGameManager.canContinueGame -= HandlecanContinueGame;
		SplitMoneyGameManager.canContinuePausedGame -= HandlecanContinueGame;
		SplitMoneyGameManager.isGameStatusReturn -= HandleisGameStatusReturn;
	}

}
