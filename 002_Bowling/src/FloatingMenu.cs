/*
 * Runs the game's floating overlay menu: it turns the overlay on and off, swaps scene and menu
 * cameras, keeps a registry of windows with a history stack for back navigation, and turns game,
 * server, shop and quest events into window changes or popups. Every window change funnels into
 * showWindow(FloatinMenuWnd, bool), which closes the current window, optionally pushes it onto
 * history, updates the navigation bar and opens the new one. The static isShow flag, set by
 * activateFloatingMenu and cleared by deactivateFloatingMenuScript, gates most handlers.
 * FloatingMenuOnEnable must be called for the handlers to run; OnDisable and OnDestroy detach
 * them. Quest-ready state survives restarts through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bowling.GUI;
using Managers.Bowling;
using Models;
using Receiver;
using Managers;
using System.Collections;

/// <summary>
/// Unity calls OnApplicationPause, OnDisable and OnDestroy itself, but FloatingMenuOnEnable is not
/// a Unity message, so other code has to call it before any event handler here runs.
/// </summary>
public class FloatingMenu : MonoBehaviour {
	/// <summary>
	/// Read only by activateFloatingMenu; Portrait and LandscapeLeft are the only orientations
	/// handled there, so any other value leaves the camera size and background untouched.
	/// </summary>
	public static ScreenOrientation cOrientation = ScreenOrientation.Portrait;

	/// <summary>
	/// Both sizes are 568 and become the orthographic size of floatingCamera: this one for
	/// Portrait, IPAD_SIZE for LandscapeLeft.
	/// </summary>
	public static int IPHONE5_SIZE = 568;
	public static int IPAD_SIZE = 568;
	/// <summary>
	/// Static, so it is shared by every instance. It is true from activateFloatingMenu until
	/// deactivateFloatingMenuScript, and showWindow ignores every request while it is false.
	/// </summary>
	public static bool isShow = false;
	[HideInInspector]
	public bool onCloseHide = false;
	[HideInInspector]
	public System.Type openWndOnClose = null;
	public GameObject CrossButton;
	public GameObject[] ActiveInStart;
	public Camera floatingCamera;
	public Camera floatingRenderCamera;
	public Camera mainCamera;
	public Camera selectCamera ;
	public bool onlineModesOn = true;
	public bool hideOnDiconnect = true;
	/// <summary>
	/// Suppresses the offline window on disconnect and on long pauses, and lets showWindow open
	/// windows for an unauthorized player; only deactivation clears it.
	/// </summary>
	bool dontShowDiconnect = false;
	public InfoScreenManager infoManager;
	public RunPsycsTest dataObject;
	public List<FloatinMenuWnd> windows;
	/// <summary>
	/// Replaced with a new empty stack on every activation and deactivation, so back navigation
	/// never crosses an overlay session.
	/// </summary>
	public Stack<FloatinMenuWnd> history;
	/// <summary>
	/// Null before the first showWindow of a session and after deactivation; many handlers below
	/// dereference it without a check.
	/// </summary>
	public FloatinMenuWnd cWindow = null;
	public GameObject backgroundPortraite;
	public GameObject backgroundLandscape;
	public FloatingNavigationManager navigationmanager;
	public TopMenuHolder TopMenuHolder;
	[HideInInspector]
	public SplitPausedCall splitPausedCall;
	/// <summary>
	/// -1 means no pause has been recorded yet.
	/// </summary>
	private float pauseTime = -1;
	/// <summary>
	/// Seconds spent in the background before resuming counts as a disconnect in
	/// OnApplicationPause.
	/// </summary>
	private const int timeInTray = 30;

	/// <summary>
	/// 1 means a ready quest has not yet been shown to the player; kept in PlayerPrefs so it
	/// survives restarts.
	/// </summary>
	private int storedShow {
		set {PlayerPrefs.SetInt("quests_stored_show", value);}
		get {return PlayerPrefs.GetInt("quests_stored_show", 0);}
	}

	/// <summary>
	/// Id of the last quest seen as ready, -1 when none; lets a repeated ready report for the same
	/// quest skip re-arming storedShow.
	/// </summary>
	private int storedQuestID {
		set {PlayerPrefs.SetInt("quests_stored_id", value);}
		get {return PlayerPrefs.GetInt("quests_stored_id", -1);}
	}

	/// <summary>
	/// Raised with true at the start of activateFloatingMenu and with false at the end of an actual
	/// deactivation.
	/// </summary>
	public static event System.Action<bool> showFloatingMenu;
	
	/// <summary>
	/// Needs a current window; cWindow is null outside an overlay session.
	/// </summary>
	public Type getCurWindowType() {
		return cWindow.GetType();
	}
	
	/// <summary>
	/// Stays in effect until the next deactivateFloatingMenuScript that runs while the overlay is
	/// shown.
	/// </summary>
	public void SetDontShowDisconnect(){
		dontShowDiconnect = true;
	}


	
	/// <summary>
	/// Each handler must be removed in OnDisable or OnDestroy, because the events are static or belong to
	/// long-lived singletons.
	/// </summary>
	public void FloatingMenuOnEnable(){
		// Needs ItemBuyHelper._instance to exist already, because three handlers are added to its
		// instance events.
		SplitMoneyGameManager.splitGameIsPaused += HandlesplitGameIsPaused;
		Connector.serverDisconnected += HandleserverDisconnected;
		ReconnectManager.reconnectComplite += ClientSideManager_playerLoggedIn;
		ConfigManager.isAllConfigParse += ConfigManager_isAllConfigParse;
		ItemBuyHelper._instance.noMoney += _instance_NoMoney;
		ItemBuyHelper._instance.minLevel += _instance_MinLevel;
		ItemBuyHelper._instance.boughtProduct += _instance_BoughtProduct;
		BowlingGameManager.isGameFindStayReciver += HandleisGameFindStayReciver;
		BowlingGameManager.gameStatusReciver += BowlingGameManager_gameStatusReciver;
		PlayerReceiver.updateLevel += PlayerReceiver_UpdateLevel;
		H2HManager.endSessionGame += H2HManager_EndSessionGame;
		ItemManager.updateStyle += ItemManager_UpdateStyle;
		PlayerReceiver.serviceCardExpire += PlayerReceiver_serviceCardExpire;
		ItemManager.styleLevelChanged += ItemManager_styleLevelChanged;
		ItemManager.inventaryUpdated += ItemManager_inventaryUpdated;
		PlayerReceiver.plyBalanceChenge += PlayerReceiver_plyBalanceChenge;
		MessengerManager.one_msg_resiver += MessengerManager_one_msg_resiver;
		PlayerReceiver.goldDayCardReceived += PlayerReceiver_GoldDayCardReceived;
		QuestManager.questUpdated += QuestManager_QuestUpdated;

		// The top menu buttons route straight to the store and profile openers defined at the end
		// of this class.
		TopMenuHolder.OnCoinStoreClick += Show_Coins_Top_Menu;
		TopMenuHolder.OnChipStoreClick += Show_Chips_Top_Menu;
		TopMenuHolder.OnProfileClick += Show_Profile_Top_Menu;


	}

	/// <summary>
	/// arg2 is the state read here. The first ready report for a quest records its id and arms
	/// storedShow; a repeat for the same id leaves the flag alone, and any other status disarms it.
	/// Example: quest 7 turns ready, so id 7 is stored with flag 1; if the flag is consumed and 7
	/// is reported ready again, it stays 0.
	/// </summary>
	void QuestManager_QuestUpdated (mdl_Procotol_Quest_Model arg1, mdl_Procotol_Quest_Model arg2)
	{
				if (arg2.quest_status == QuestStatus.QUEST_STATUS_READY){
					if (arg2.quest_id != storedQuestID){
						storedQuestID = arg2.quest_id;
						storedShow = 1;
					}
				} else {
					storedShow = 0;
					storedQuestID = -1;
				}
		showQuestsComplete();
	}
	
	/// <summary>
	/// Viewing the quest window counts as seeing the quest. The armed flag only pops the quest
	/// window while Settings or the H2H lobby is current, and is cleared there either way.
	/// Show_Quest_Window calls back into this method through showWindow, but by then the current
	/// window is QuestWindowManager, so the nested call does not open the window again.
	/// </summary>
	void showQuestsComplete(){
		if (cWindow is QuestWindowManager ){
			storedShow = 0;
		}
		if (cWindow is SettingsManager || cWindow is HTHLobbyManager){
	
			if (storedShow == 1 && QuestManager.active_quest != null && QuestManager.active_quest.quest_status == QuestStatus.QUEST_STATUS_READY){
				Show_Quest_Window();
			}
			storedShow = 0;
		}
	}

	
	void PlayerReceiver_GoldDayCardReceived ()
	{
		PopupController.Instance.CreateNewGold();
	}
	
	/// <summary>
	/// Calls OnClose on every registered window except the current one, leaving history and the
	/// navigation bar as they are.
	/// </summary>
	public void hideAllExeptActive(){
		foreach (var w in this.windows) {
			if (w != cWindow)
				w.OnClose();
		}
	}

	/// <summary>
	/// Messages are ignored while the overlay is hidden. Service messages show header, text and url
	/// joined by newlines; web messages open the url in an HTML popup whose colour is parsed from
	/// the message text.
	/// </summary>
	void MessengerManager_one_msg_resiver (mdl_Message msg)
	{
		if (isShow && msg.mt == MSGW_TYPE.MT_SERVICE) {//наше сообщение

			PopupController.Instance.CreateTech(msg.hdr+"\n"+msg.txt + "\n" + msg.url);

		}
		if (isShow && msg.mt == MSGW_TYPE.MT_WEBPP) { //наше сообщение
			
			PopupController.Instance.CreateHTML(msg.url, hexToColor(msg.txt));
			
		}
	}
	/// <summary>
	/// Strips "0x" and "#", then reads two hex digits each for red, green and blue. Example:
	/// "#FF8000" becomes "FF8000", giving r 255, g 128, b 0 and the default alpha 255. Fewer than
	/// six characters make Substring throw, and non-hex digits make Byte.Parse throw.
	/// </summary>
	public Color hexToColor ( string hex) {
		hex = hex.Replace ("0x", string.Empty);
		hex = hex.Replace ("#", string.Empty);
		byte a = 255;//default value
		byte r = System.Byte.Parse (hex.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = System.Byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = System.Byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
		// Alpha is read only when exactly eight digits remain, so "FF800080" gives alpha 128,
		// while seven digits or more than eight ignore everything past the sixth.
		if (hex.Length == 8) {
			a = System.Byte.Parse (hex.Substring (6, 2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r,g,b,a);
	}

	/// <summary>
	/// Shows a gift popup only for the first positive balance change after a level-up, then disarms
	/// levelUpdated; PlayerReceiver_UpdateLevel arms it again.
	/// </summary>
	void PlayerReceiver_plyBalanceChenge ( PlayerBalance type_trance, int curent_trans, BalanceType bt )
	{
		if (levelUpdated && type_trance == PlayerBalance.PLUS) {
			PopupController.Instance.CreateGift(curent_trans,bt);
			levelUpdated = false;
		}
		
	}

	/// <summary>
	/// One popup is created for each style item in the list; other item types and an empty list
	/// produce nothing.
	/// </summary>
	void ItemManager_inventaryUpdated (List<mdl_Item> obj)
	{
		if (obj.Count > 0) {

			foreach(mdl_Item item in obj)
			{
				if(item.item_type == SHOP_ITEM_TYPE.SIT_STYLE)
					PopupController.Instance.CreateAddStyles((mdl_Item_Style)item);
			}

		}

	}

	void ItemManager_styleLevelChanged (mdl_Item_Style arg1, int arg2)
	{
		PopupController.Instance.CreateUpdateStyles(arg1);
		 
	}

	//продление карт подписки
	void PlayerReceiver_serviceCardExpire ()
	{
		mdl_Services ser = null;
		// Both the gold and the silver combined cards are checked, so one expiry event can raise
		// up to two popups.
		if (ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription,out ser)){
			mdl_Item_Service curent;
			if (ser.service.TryGetValue(ServiceType.CombinedGold, out curent))
				PopupController.Instance.CreateCardExpired(curent);
			if (ser.service.TryGetValue(ServiceType.CombinedSilver, out curent))
				PopupController.Instance.CreateCardExpired(curent);
		}
	}
	//след. игра
	void BowlingGameManager_gameStatusReciver (Game_Code code)
	{
		// Only the ready-to-game code opens the pre-pair window, and showWindow drops it if the
		// overlay is hidden.
		if (code != Game_Code.G_REDY_TO_GAME)return;
		showWindow (typeof(HTHPrePairGame));
	}
	
	void ItemManager_UpdateStyle (int inv_id, int cur_level, float cur_throw)
	{
	}

	void H2HManager_EndSessionGame ()
	{
		// The rate prompt needs a level above 5, the persisted show_rate flag still 0, and a game
		// result equal to the enum default. Setting the flag to 1 keeps it from ever being armed
		// again.
		if (PlayerManager.GetPlayerLevel () > 5
		    	&& PlayerPrefs.GetInt ("show_rate", 0) == 0
		    	&& H2HManager.gameResult == default(GameResult)
		    )
		{

			PlayerPrefs.SetInt("show_rate", 1);
			PopupRateUs.showRate = true;
		}

		// A hidden overlay is opened at the main lobby with the post-game window pushed on top. If
		// the overlay is already visible, nothing is opened.
		if (!isShow)
		{
			activateFloatingMenu(true);
			showWindow(typeof(HTHPostGamePopups));
		}
	}

	/// <summary>
	/// Set by a level-up and consumed by the next positive balance change in
	/// PlayerReceiver_plyBalanceChenge.
	/// </summary>
	public bool levelUpdated = false;
	public void PlayerReceiver_UpdateLevel ()
	{
		levelUpdated = true;
		PopupController.Instance.CreateNewLevel(PlayerManager.GetPlayerLevel());
	}

	
	/// <summary>
	/// The processing indicator is hidden for every code. Only SGC_STAY and SGC_REMOVED change
	/// state: the first enters the pre-game window with compete textures and cleared trajectories,
	/// the second goes back to fun textures and one window back. The rest only log.
	/// </summary>
	void HandleisGameFindStayReciver (STAY_GAME_CODE code)
	{
		Processing._instance.Hide ();
		Debug.Log ("Recived queue message " + code);
		switch (code) {
			case STAY_GAME_CODE.SGC_STAY: {
				showWindow (typeof(HTHPreGame));
				dataObject.textureMan.switchTextureTo (GameModes.COMPETE);
				dataObject.man.resetTrajectory ();
				dataObject.ballDrag.GetComponent<DragManager> ().resetTrajectory ();
				break;
			}
			case STAY_GAME_CODE.SGC_NO_MONEY: {
				Debug.Log ("No money !!");
				break;
			}
			case STAY_GAME_CODE.SGC_ALRADY_STAY: {
				Debug.Log ("Already stay H2H !!");
				break;
			}
			case STAY_GAME_CODE.SGC_NOT_EQUIPED_BALL: {
				Debug.Log ("Not equipped ball !!");
				break;
			}
			case STAY_GAME_CODE.SGC_NOT_EQUIPED_GLOVES: {
				Debug.Log ("Not equipped gloves !!");
				break;
			}
			case STAY_GAME_CODE.SGC_NOT_EQUIPED_SHOES: {
				Debug.Log ("Not equipped shoes !!");
				break;
			}
			case STAY_GAME_CODE.SGC_REMOVED: {
				dataObject.textureMan.switchTextureTo (GameModes.FUN);
				back ();
				break;
			}
		}
	}
	
	/// <summary>
	/// Needs a current window to refresh after the purchase.
	/// </summary>
	private void _instance_BoughtProduct (int obj)
	{
		Processing._instance.Hide ();
		cWindow.Refresh ();
		PopupController.Instance.CreateBougth (obj);
	}

	void _instance_NoMoney (int obj)
	{
		mdl_Shop_Item item = ConfigManager.getShopItemById(obj);
		// When the current window lacks a PopupUnLock component, a generic popup is shown;
		// otherwise the buy-money window opens with the currency taken from the item. The Refresh
		// that follows then acts on PopupBuyMoney if that window was opened.
		if(cWindow.GetComponent<PopupUnLock>() == null)
			PopupController.Instance.CreateNoMoney(item.cost_type);
		else
		{
			PopupBuyMoney.isChips = item.cost_type;
			showWindow(typeof(PopupBuyMoney));
		}
		cWindow.Refresh();
	}
	
	/// <summary>
	/// Reuses the no-money popup, picked by the item's cost type, and does not open a window.
	/// </summary>
	void _instance_MinLevel (int obj)
	{
		mdl_Shop_Item item = ConfigManager.getShopItemById(obj);
		PopupController.Instance.CreateNoMoney(item.cost_type);
		cWindow.Refresh ();
	}
	
	void ConfigManager_isAllConfigParse ()
	{
		// Acts only while the offline popup is the current window. Connecting and Disconnected are
		// left alone, the first-run and login states move to Login, and FacebookLogin stays as it
		// is; both changing branches redraw the popup.
		if (isShow && cWindow.GetComponent<PopupOffline> () != null) {
			switch (PopupOffline.state) {
			case ConnectingWindowState.Connecting:
			case ConnectingWindowState.Disconnected:
				break;
			case ConnectingWindowState.DisconnectedFirst:
			case ConnectingWindowState.ConnectingFirst:
			case ConnectingWindowState.Login:
				PopupOffline.state = ConnectingWindowState.Login;
				cWindow.GetComponent<PopupOffline> ().updateWindow ();
				break;
			case ConnectingWindowState.FacebookLogin:
				PopupOffline.state = ConnectingWindowState.FacebookLogin;
				cWindow.GetComponent<PopupOffline> ().updateWindow ();
				break;
			}
		}
	}

	void ClientSideManager_playerLoggedIn ()
	{
		if (isShow && cWindow.GetComponent<PopupOffline> () != null) {
			switch (PopupOffline.state) {
			case ConnectingWindowState.Connecting:
			case ConnectingWindowState.Disconnected:
			case ConnectingWindowState.DisconnectedFirst:
			case ConnectingWindowState.ConnectingFirst:
			case ConnectingWindowState.Login:
				// With no reconnect request pending, the offline popup is left: back to the
				// previous window, or the main lobby when history is empty. With a request
				// pending, the popup switches to its online view instead.
				if (ReconnectManager.request == null) {
					Debug.Log ("Back online no reconnect");

					if (history.Count > 0) {
						Debug.Log ("Back online");
						back ();
					} else {
						showWindow (typeof(MainLobbyManager));
					}
				} else if (GameParams.getGameMode() == GameModes.COMPETE || ReconnectManager.request != null) {

					cWindow.GetComponent<PopupOffline> ().showOnline ();
				}
				break;
			case ConnectingWindowState.FacebookLogin:
				PopupOffline.state = ConnectingWindowState.FacebookLogin;
				cWindow.GetComponent<PopupOffline> ().updateWindow ();
				break;
			}
		}
	}


	/// <summary>
	/// Auth ordering, any pending split callback and the processing indicator are reset whether or
	/// not hideOnDiconnect is set.
	/// </summary>
	void HandleserverDisconnected (){
		PopupOffline.authenticationOrdered = false;
		splitPausedCall = null;
		Processing._instance.Hide ();
		// In all three branches, Connecting and Disconnected map to Connecting, the first-run and
		// login states map to ConnectingFirst, and FacebookLogin is kept. Compete and hot-splits
		// modes open a hidden overlay through activateFloatingMenu(true), which adds the offline
		// window only for an unauthorized player. Other modes act only on a visible, unsuppressed
		// overlay and never show the window in tutorial.
		if (hideOnDiconnect ) { 
		switch (GameParams.getGameMode()) {
			case GameModes.COMPETE :{
				if (isShow ) {
					switch(PopupOffline.state ) {
						case ConnectingWindowState.Connecting:
						case ConnectingWindowState.Disconnected: {
							PopupOffline.state = ConnectingWindowState.Connecting;break;
						}
						case ConnectingWindowState.DisconnectedFirst:
						case ConnectingWindowState.ConnectingFirst:
						case ConnectingWindowState.Login: {
							PopupOffline.state = ConnectingWindowState.ConnectingFirst;
							break;
						}
					}
					
					showDisconnectWindow();
				} else {
					activateFloatingMenu(true);
				}
				break;
			}
			case GameModes.HOTSPLITS :{
				if (isShow ) {
					switch(PopupOffline.state ) {
						case ConnectingWindowState.Connecting:
						case ConnectingWindowState.Disconnected: {
							PopupOffline.state = ConnectingWindowState.Connecting;break;
						}
						case ConnectingWindowState.DisconnectedFirst:
						case ConnectingWindowState.ConnectingFirst:
						case ConnectingWindowState.Login: {
							PopupOffline.state = ConnectingWindowState.ConnectingFirst;
							break;
							}
					}
					
					showDisconnectWindow();
				} else {
					activateFloatingMenu(true);
				}
				break;
			}
			default:{
				if (isShow && !dontShowDiconnect ) {
					switch(PopupOffline.state ) {
						case ConnectingWindowState.Connecting:
						case ConnectingWindowState.Disconnected: {
							PopupOffline.state = ConnectingWindowState.Connecting;break;
						}
						case ConnectingWindowState.DisconnectedFirst:
						case ConnectingWindowState.ConnectingFirst:
						case ConnectingWindowState.Login: {
							PopupOffline.state = ConnectingWindowState.ConnectingFirst;
							break;
						}
					}
					if( GameParams.getGameMode() != GameModes.TUTORIAL )
						showDisconnectWindow();
				}
				break;
			}
			}
		}


	}
	
	/// <summary>
	/// Unity callback. Pausing records real time. Resuming after more than timeInTray seconds,
	/// outside tutorial and replay and not suppressed, is treated as a disconnect. Example: paused
	/// at 100 s and resumed at 135 s gives 35 &gt; 30, so it triggers.
	/// </summary>
	public void OnApplicationPause(bool p){
		if (p )
			pauseTime = Time.realtimeSinceStartup;
		else {
			if (GameParams.getGameMode() != GameModes.TUTORIAL && GameParams.playerLocation != PLAYER_STATE.REPLAYER )
			{
				Debug.Log ("Unpaused");
				if (pauseTime != -1 && Time.realtimeSinceStartup - pauseTime > timeInTray && !dontShowDiconnect)
				{
					// A hidden overlay first clears a throw in progress or resets the ball at the
					// start position, then opens. A visible one shows the offline popup in the
					// Connecting state.
					if (!isShow)
					{
						if (GameParams.playerLocation == PLAYER_STATE.THROWING)
							dataObject.infoManager.SetNullResult();
						if(GameParams.playerLocation == PLAYER_STATE.START_POS )
							dataObject.ballDrag.GetComponent<DragManager>().stopReplayResetBall(true);
						activateFloatingMenu(true);
					}
					else
					{
						PopupOffline.state = ConnectingWindowState.Connecting;
						showDisconnectWindow();
					}
					// A NONE game mode is reset together with the MODE1 sub-mode.
					if (GameParams.getGameMode() == GameModes.NONE)
					{
						GameParams.setGameModeSubmode(GameModes.NONE,GameSubMode.MODE1);
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// boughtProduct and inventaryUpdated are not removed here but in OnDestroy, so purchase and
	/// inventory popups stay wired while the object is disabled.
	/// </summary>
	void OnDisable() {
        ItemManager.updateStyle -= ItemManager_UpdateStyle;
		SplitMoneyGameManager.splitGameIsPaused -= HandlesplitGameIsPaused;
		Connector.serverDisconnected -= HandleserverDisconnected;
		ReconnectManager.reconnectComplite -= ClientSideManager_playerLoggedIn;
		ConfigManager.isAllConfigParse -= ConfigManager_isAllConfigParse;
		ItemBuyHelper._instance.noMoney -= _instance_NoMoney;
		ItemBuyHelper._instance.minLevel -= _instance_MinLevel;
		BowlingGameManager.isGameFindStayReciver -= HandleisGameFindStayReciver;
		BowlingGameManager.gameStatusReciver -= BowlingGameManager_gameStatusReciver;
		PlayerReceiver.updateLevel -= PlayerReceiver_UpdateLevel;
		H2HManager.endSessionGame -= H2HManager_EndSessionGame;
		PlayerReceiver.serviceCardExpire -= PlayerReceiver_serviceCardExpire;
		ItemManager.styleLevelChanged -= ItemManager_styleLevelChanged;
		PlayerReceiver.plyBalanceChenge -= PlayerReceiver_plyBalanceChenge;
		MessengerManager.one_msg_resiver -= MessengerManager_one_msg_resiver;
		PlayerReceiver.goldDayCardReceived -= PlayerReceiver_GoldDayCardReceived;
		QuestManager.questUpdated -= QuestManager_QuestUpdated;

		TopMenuHolder.OnCoinStoreClick -= Show_Coins_Top_Menu;
		TopMenuHolder.OnChipStoreClick -= Show_Chips_Top_Menu;
		TopMenuHolder.OnProfileClick -= Show_Profile_Top_Menu;
	}

	void OnDestroy() {
		ItemBuyHelper._instance.boughtProduct -= _instance_BoughtProduct;
		ItemManager.inventaryUpdated -= ItemManager_inventaryUpdated;
	}
	
	/// <summary>
	/// A call to back() with no arguments resolves to this overload rather than to the
	/// optional-parameter one, and it always recalculates.
	/// </summary>
	public void back(){
		back (true);
	}
	/// <summary>
	/// Closes the current window and pops the previous one into cWindow. The next entry is popped
	/// and pushed back only to read its label for the back button. With recalc false, the panel
	/// refresh and OnOpen are skipped so a caller can unwind several steps and open just the last
	/// one. An empty history hides the overlay without moving to the top screen.
	/// </summary>
	public void back(bool recalc = true){
		if (history.Count > 0) {
			hideWnd(cWindow);
			cWindow = history.Pop();
			navigationmanager.currentLabel = cWindow.label;
			if (history.Count > 0){
				FloatinMenuWnd tmpWnd = history.Pop();
				navigationmanager.previosLabel = tmpWnd.label;
				history.Push(tmpWnd);
				

				navigationmanager.DisplayAll = cWindow.needAll;
				navigationmanager.DisplayBack = cWindow.needBack;
				navigationmanager.DisplayClose = cWindow.needClose;
				navigationmanager.ShowIcon = cWindow.showicon;
				
			} else {
				navigationmanager.DisplayBack = false;
				navigationmanager.previosLabel = null;
				navigationmanager.DisplayAll = cWindow.needAll;
				navigationmanager.DisplayClose = cWindow.needClose;
				navigationmanager.ShowIcon = cWindow.showicon;
				
			}
			if (recalc) {
				navigationmanager.SetPanel ();
				showWnd(cWindow);
			}
		} else {
			deactivateFloatingMenuScript ();
		}
	}
	/// <summary>
	/// Example: history holds Lobby then Proshop, the current window is Arsenal, and openWndOnClose
	/// is Lobby. Two back(false) calls make Lobby current with an empty history. With onCloseHide
	/// the empty history then hides the overlay; without it Lobby is opened. If the target is never
	/// found, unwinding stops at the bottom entry.
	/// </summary>
	public void closeClick(){
		if (onCloseHide) {
			if (openWndOnClose != null) {
				while (cWindow.GetType () != openWndOnClose && history.Count > 0)
					back(false);
				if(history.Count > 0)
				{
					navigationmanager.SetPanel ();
					showWnd(cWindow);
				}
				else{
					deactivateFloatingMenuScript (false);
					
				}
				openWndOnClose = null;
			} else
				deactivateFloatingMenuScript (false);
		} else if (openWndOnClose != null) {
			while (cWindow.GetType() != openWndOnClose && history.Count > 0)
				back(false);
			navigationmanager.SetPanel ();
			showWnd(cWindow);
			openWndOnClose = null;
		} else {
            // With no target and no hide flag, the close button opens the main lobby as a normal
            // stacked window.
            showWindow(typeof(MainLobbyManager));
		}
	}
	
	private void showWnd(FloatinMenuWnd wnd){
		wnd.OnOpen ();
	}
	
	private void hideWnd(FloatinMenuWnd wnd){
		wnd.OnClose ();
	}
	
	public void showDisconnectWindow(){
		showWindow (typeof(PopupOffline));
	}
	
	/// <summary>
	/// Opening with save false keeps the current window off the history, so back skips it.
	/// </summary>
	public void showWindowWithoutStack (FloatinMenuWnd wnd) {
		showWindow (wnd, false);
	}
	public void showWindowWithoutStack (System.Type wndType) {
		foreach(FloatinMenuWnd wnd in windows){
			if (wnd.GetComponent(wndType) != null){
				showWindow (wnd, false);
				break;
			}
		}
	}
	/// <summary>
	/// Each registered window is searched for a component of the given type; the first match opens,
	/// and with no match nothing happens.
	/// </summary>
	public void showWindow(System.Type wndType) {
		foreach (FloatinMenuWnd wnd in windows) {
			if (wnd.GetComponent(wndType) != null) {
				showWindow (wnd);
				break;
			}
		}
	}
	/// <summary>
	/// Returns the matching component cast to FloatinMenuWnd, or null when no registered window has
	/// one.
	/// </summary>
	public FloatinMenuWnd getWindow (System.Type wndType) {
		foreach (FloatinMenuWnd wnd in windows) {
			Component comp = wnd.GetComponent (wndType);
			if (comp  != null) {
				return (FloatinMenuWnd)comp;
			}
		}
		return null;
	}

	public void showWindow(System.Type wndType, bool save) {
		foreach (FloatinMenuWnd wnd in windows) {

			if (wnd.GetComponent(wndType) != null){
				showWindow(wnd, save);
				break;
			}
		}
	}

	public void showWindow(FloatinMenuWnd wnd) {
		showWindow (wnd, true);
	}
	
	/// <summary>
	/// Nothing happens while the overlay is hidden or when the window is already current. A window
	/// opens only for an authorized player, the offline popup itself, a suppressed disconnect, or
	/// tutorial mode. The outgoing window is pushed only when save is set and its needSave allows
	/// it. The quest check runs after every actual switch.
	/// </summary>
	public void showWindow(FloatinMenuWnd wnd, bool save) {
		if (isShow) {
			if (PlayerManager.isPlayerAuthorized || wnd.GetComponent<PopupOffline>() != null || dontShowDiconnect ||
				GameParams.getGameMode () == GameModes.TUTORIAL) {
				if (wnd != cWindow) {
					
					navigationmanager.DisplayAll = wnd.needAll;
					navigationmanager.DisplayBack = wnd.needBack;
					navigationmanager.DisplayClose = wnd.needClose;
					navigationmanager.ShowIcon = wnd.showicon;
					if (cWindow != null ) {
                        hideWnd (cWindow);
						if (save && cWindow.needSave) {
							if (navigationmanager.currentLabel != null)
								navigationmanager.previosLabel = navigationmanager.currentLabel;
							history.Push (cWindow);
						}
					} else {
						navigationmanager.DisplayBack = false;
					}
					cWindow = wnd;
					navigationmanager.currentLabel = wnd.label;
					navigationmanager.SetPanel ();

					showWnd(cWindow);
				showQuestsComplete();
				}
			} else {
				// Refused requests show the offline popup instead. Opening it re-enters this
				// method, where the offline popup is always allowed. Disconnected and
				// FacebookLogin states are left unchanged here.
				switch (PopupOffline.state) {
				case ConnectingWindowState.Connecting:
					PopupOffline.state = ConnectingWindowState.Connecting;
					break;
				case ConnectingWindowState.DisconnectedFirst:
				case ConnectingWindowState.ConnectingFirst:
				case ConnectingWindowState.Login:
					PopupOffline.state = ConnectingWindowState.ConnectingFirst;
					break;
				}
				showDisconnectWindow ();
			}
		}
	}
	
	/// <summary>
	/// Drops the newest history entry without opening anything; Stack.Pop throws on an empty stack.
	/// </summary>
	public void popOne () {
		history.Pop ();
	}
	
	/// <summary>
	/// Gives every registered window a reference back to this menu; deactivateFloatingMenuScript
	/// runs it on each call.
	/// </summary>
	private void initWindows() {
		foreach (FloatinMenuWnd wnd in windows) {
			wnd.floatingMenu = this;
		}
	}
	
	/// <summary>
	/// Linear search by reference; returns -1 when the window is not registered.
	/// </summary>
	private int findIndex(FloatinMenuWnd wnd1) {
		for (int i = 0; i < windows.Count; ++i) {
			if (windows[i] == wnd1) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Passes isTop true, so the scene also moves to the top screen after hiding.
	/// </summary>
	public void deactivateFloatingMenu () {
		deactivateFloatingMenuScript (true);
	}
	/// <summary>
	/// Frame rate 60 and vsync off apply on every call, even when the overlay is already hidden.
	/// The remaining teardown runs only when isShow is true: flags and history reset, every window
	/// closed, labels cleared, overlay objects and render camera hidden, and the scene camera
	/// restored.
	/// </summary>
	public void deactivateFloatingMenuScript (bool isTop = false) {
		Application.targetFrameRate = 60;

		
		QualitySettings.vSyncCount = 0;


		Debug.Log ("Deactivate floating menu");
		initWindows ();
		if (isShow) {

			dontShowDiconnect = false;
			openWndOnClose = null;
			onCloseHide = false;
			isShow = false;
			history = new Stack<FloatinMenuWnd> ();
			
			if (cWindow != null) {
				hideWnd (cWindow);
				cWindow = null;
			}

				for (int i= 0; i <  windows.Count; i++) windows[i].OnClose();
			
			navigationmanager.currentLabel = null;
			navigationmanager.previosLabel = null;

			for(int i = 0; i < ActiveInStart.Length; i++) {
				ActiveInStart[i].SetActive(false);
			}

			floatingRenderCamera.gameObject.SetActive(false);
			// Restores the camera that activateFloatingMenu turned off for the same location; the
			// start position also refreshes shoes, gloves, indicator ball and camera, and zeroes
			// the ball's rotation.
			switch (GameParams.playerLocation) {
			case PLAYER_STATE.THROWING :
				mainCamera.enabled = true;
				break;
			case PLAYER_STATE.START_POS :
				dataObject.updateShoes ();
				dataObject.updateGloves ();
				dataObject.prepareIndicationBall ();
				dataObject.moveCamera1.centerOnBall ();
				dataObject.positionStart = dataObject.ballDrag.transform.position;
				dataObject.velocityRotation = Vector3.zero;
								mainCamera.enabled = true;
				break;
			case PLAYER_STATE.UPPER_SCREEN :
				mainCamera.enabled = true;
				break;
			case PLAYER_STATE.ON_PINDECK :
				mainCamera.enabled = true;
				break;
			case PLAYER_STATE.BALL_RETURNER :
				selectCamera.gameObject.SetActive(true);
				break;
			}
			InventaryData._instance.initBallsOnReturner(false);
			Connector.doReconnect = true;
			dataObject.applySetting(SettingType.SHOW_OIL_PATTERN,GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN));
			if (showFloatingMenu != null) {
				showFloatingMenu(isShow);
			}
			if(isTop)
				dataObject.toTopScreenFromAny();
		}
	}
	/// <summary>
	/// Resumes play depending on location: releases the ball from the start position, or opens ball
	/// selection at the returner.
	/// </summary>
	public void listenToClose () {
		if (GameParams.playerLocation ==  PLAYER_STATE.START_POS)
		{
			dataObject.delegateUnhadnled(true);
			dataObject.switchAfterBallRelease();
		}

		if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER)
		{
			dataObject.selectBall();
		}
	}
	/// <summary>
	/// Sets 30 fps, then runs the non-forced path. Callers of the three-argument overload skip this
	/// frame-rate change.
	/// </summary>
	public void activateFloatingMenu(bool showDisconnect = true) {
		Application.targetFrameRate = 30;
        
        QualitySettings.vSyncCount = 0;


		activateFloatingMenu(showDisconnect, false);
	}
	
	/// <summary>
	/// force true skips every window opening, so the caller must open one itself; history is reset
	/// either way.
	/// </summary>
	public void activateFloatingMenu(bool showDisconnect, bool force, System.Type wndType = null) {
		isShow = true;
		if (showFloatingMenu != null) {
			showFloatingMenu(isShow);
		}
		for(int i = 0; i < ActiveInStart.Length; i++) {
			ActiveInStart[i].SetActive(true);
		}

		switch (cOrientation) {
			case ScreenOrientation.Portrait : floatingCamera.orthographicSize = IPHONE5_SIZE; backgroundPortraite.SetActive(true); break;
			case ScreenOrientation.LandscapeLeft : floatingCamera.orthographicSize = IPAD_SIZE; backgroundPortraite.SetActive(true); break;
		}
		floatingRenderCamera.gameObject.SetActive(true);
		history = new Stack<FloatinMenuWnd>();
		
		// Turns off the scene camera for the current location, mirroring the restore in
		// deactivateFloatingMenuScript; the replayer instead hides its interface.
		switch (GameParams.playerLocation) {
			case PLAYER_STATE.START_POS:
				mainCamera.enabled = false;
				break;
			case PLAYER_STATE.ON_PINDECK:
				mainCamera.enabled = false;
				break;
			case PLAYER_STATE.UPPER_SCREEN:
				mainCamera.enabled = false;
				break;
			case PLAYER_STATE.BALL_RETURNER:
				selectCamera.gameObject.SetActive(false);
				break;
			case PLAYER_STATE.REPLAYER:
				dataObject.manReplayInterface.hideReplayer();
				break;
		}

		if (!force)
		{
			// The lobby opens first so a requested window lands on top of it with the lobby in
			// history, provided the lobby allows saving.
			showWindow(typeof(MainLobbyManager));
			if (wndType != null)
			{
				showWindow(wndType);
			}
			
			// For an unauthorized player the offline popup goes on top last, unless suppressed or
			// in tutorial.
			if (!PlayerManager.isPlayerAuthorized && showDisconnect &&
			    	!dontShowDiconnect && GameParams.getGameMode() != GameModes.TUTORIAL)
			{
				PopupOffline.state = ConnectingWindowState.Connecting;
				showDisconnectWindow();
			}
		}
		dataObject.oilGenerator.showOilOnLane(true);
		Connector.doReconnect = true;
	}
	
	/// <summary>
	/// Runs the deferred callback once and clears it, so repeated pause events do not repeat it.
	/// </summary>
	void HandlesplitGameIsPaused ()
	{
		if (splitPausedCall != null)
		{
			splitPausedCall();
			splitPausedCall = null;
		}
	}
	
	/// <summary>
	/// The practice-start event is sent only for an authorized player, while the menu-click event
	/// always goes. The oil pattern is then forced on in both the stored setting and the scene.
	/// </summary>
	public void switchToPlayNow () {
		if(PlayerManager.isPlayerAuthorized)
			InfoManager.SendEvent(LOG_EVENTS.PRACTICE_START, string.Empty);
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_MAIN_MENU_PRACTICE, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);

		dataObject.startFun (true);
		deactivateFloatingMenuScript (false);
		GameParams.SetSetting (SettingType.SHOW_OIL_PATTERN, 1);
		dataObject.applySetting (SettingType.SHOW_OIL_PATTERN, 1);
	}
	
	/// <summary>
	/// Builds an ordered, single-pass practice from every hot split not yet played, looking each
	/// position up in ClientSideManager.dailyCash by split id.
	/// </summary>
	private void swithToPracticeSeltenor () {
		deactivateFloatingMenuScript (false);
		OfflinePracticeInfo.ordering = OfflinePracticeInfo.Ordering.ORDERED;
		OfflinePracticeInfo.playCount = OfflinePracticeInfo.PlayCount.ONE_TIME;
		OfflinePracticeInfo.currentPostion = 0;
		OfflinePracticeInfo.nextPosition = 0;
		OfflinePracticeInfo.positions = new List<KegsAwailable>();
		OfflinePracticeInfo.playedPostions = new List<KegsAwailable>();
		foreach (SplitWithState split in HotSplitsInfo.splitID) {
			if (!split.played) {
				OfflinePracticeInfo.positions.Add(ClientSideManager.dailyCash[split.id]);

			}
		}
		OfflinePracticeInfo.prType = OfflinePracticeInfo.PracticeType.PRESET_SELTENOR;
		OfflinePracticeInfo.resetSavedStats();
		OfflinePracticeInfo.practiceInfo.gameID = (int)OfflinePracticeInfo.prType;
		
		dataObject.startOfflinePractice ();
	}
	
	/// <summary>
	/// In hot splits with at least one unplayed split, the split game is paused and the practice is
	/// built later by HandlesplitGameIsPaused. With no mode, the last uncleared ids start a
	/// practice at once. Fun and train modes do nothing.
	/// </summary>
	private void Workout(){
		switch (GameParams.getGameMode()) {
			case GameModes.HOTSPLITS:
			{
				var i = 0;
				foreach (var split in HotSplitsInfo.splitID) {
					if (!split.played) i++;

				}
				if (i > 0) {
					SplitMoneyGameManager.SetPause();
					splitPausedCall = swithToPracticeSeltenor;
				}
				break;
			}
			case GameModes.NONE:
			{
				var ids = HotSplitsInfo.getLastUnclearedIds();
				if (ids.Count > 0) {
					deactivateFloatingMenuScript (false);
				
					OfflinePracticeInfo.ordering = OfflinePracticeInfo.Ordering.ORDERED;
					OfflinePracticeInfo.playCount = OfflinePracticeInfo.PlayCount.ONE_TIME;
					OfflinePracticeInfo.currentPostion = 0;
					OfflinePracticeInfo.nextPosition = 0;
					OfflinePracticeInfo.positions = new List<KegsAwailable>();
					OfflinePracticeInfo.playedPostions = new List<KegsAwailable>();
					
					foreach (var dokey in ids )
					{
						OfflinePracticeInfo.positions.Add(ClientSideManager.dailyCash[dokey]);
					}
					OfflinePracticeInfo.prType = OfflinePracticeInfo.PracticeType.PRESET;
					OfflinePracticeInfo.resetSavedStats();
					OfflinePracticeInfo.practiceInfo.gameID = (int)OfflinePracticeInfo.prType;
					
					dataObject.startOfflinePractice ();
				}
				break;
			}
			case GameModes.FUN:
			{
				break;
			}
			case GameModes.TRAIN:
			{
				break;
			}
		}
		
	}
	

	/// <summary>
	/// Acts only in compete mode; opens the overlay forced, then the friends window.
	/// </summary>
	public void Show_Profile () {
		if (GameParams.getGameMode() == GameModes.COMPETE) {
			activateFloatingMenu(true, true);

			showWindow(typeof(HTHFriends));
		}
	}

	/// <summary>
	/// Allowed outside tutorial or in tutorial sub-mode 4, and only at the start position while the
	/// ball is not being dragged. Disconnect suppression and onCloseHide make closing return
	/// straight to play.
	/// </summary>
	public void Show_Release () {
		if (GameParams.getGameMode() != GameModes.TUTORIAL || GameParams.getGameSubMode() ==  GameSubMode.TUTORIAL_4) {
			if (GameParams.playerLocation == PLAYER_STATE.START_POS && !DragManager.dragging) {
					ReleaseManager.invBallID = -1;
					activateFloatingMenu(true, true);
					SetDontShowDisconnect();
					onCloseHide = true;
					showWindow(typeof(ReleaseManager));
			}
		}
	}

	public void Show_Drilling () {
		showWindow(typeof(DrillingManager));
	}

	/// <summary>
	/// Top-menu handlers log a click event, open their window on the stack, and the store ones
	/// register the shop place for analytics.
	/// </summary>
	public void Show_Coins_Top_Menu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_TOP_MENU_BUY_COINS, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_TOP_MENU, dict);
		
		showWindow (typeof(BuyCoinsManager));
		ClientAnalitics.Instance.RegisterForShopping(typeof(BuyCoinsManager), ClientAnalitics.ShopPlaces.MainMenuCoins);
	}

	public void Show_Chips_Top_Menu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_TOP_MENU_BUY_CHIPS, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_TOP_MENU, dict);
		
		showWindow (typeof(BuyChipsManager));
		ClientAnalitics.Instance.RegisterForShopping(typeof(BuyChipsManager), ClientAnalitics.ShopPlaces.MainMenuChips);
	}

	public void Show_Profile_Top_Menu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_TOP_MENU_PROFILE, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_TOP_MENU, dict);

		showWindow (typeof(ProfileMain));
	}

	public void Show_OneOnOne_MainMenu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_MAIN_MENU_ONE_ON_ONE, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);

		showWindow(typeof(HTHLobbyManager));
	}

	public void Show_Proshop_ButtomMenu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_BOTTOM_MENU_PROSHOP, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_BOTTOM_MENU, dict);

		showWindow(typeof(ProshopManager));
	}

	public void Show_Settings_ButtomMenu()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_BOTTOM_MENU_SETTINGS, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_BOTTOM_MENU, dict);

		showWindow(typeof(SettingsManager));
	}

	/// <summary>
	/// Proshop sections open without stacking, so back returns past them to the window that was
	/// current before.
	/// </summary>
	public void Show_Packs()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_PROSHOP_PROMOTION, null);
		InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, dict);
		showWindowWithoutStack(typeof(PackFloatingManager));
		ClientAnalitics.Instance.RegisterForShopping(typeof(PackFloatingManager), ClientAnalitics.ShopPlaces.MainMenuPromo);
	}

	public void Show_Pins_Arsenal()
	{
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_PROSHOP_PINS_ARSENAL,null);
		InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, dict );
			
		showWindowWithoutStack (typeof(ArsenalPinManager));
	}
	public void Show_Gloves_Arsenal() {
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_PROSHOP_GLOVES_ARSENAL,null);
		InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, dict );
		showWindowWithoutStack (typeof(ArsenalGlovesManager));
	}
	/// <summary>
	/// Unlike the other arsenal openers, this one logs no event.
	/// </summary>
	public void Show_Balls_Arsenal () {
		showWindowWithoutStack (typeof(ArsenalBallManager));
	}
	public void Show_Shoes_Arsenal () {
		var dict = new Dictionary<TypeData, object>(); //Лог событий
		dict.Add(TypeData.CC_PROSHOP_SHOES_ARSENAL,null);
		InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, dict );
		showWindowWithoutStack (typeof(ArsenalBootsManager));
	}

	/// <summary>
	/// Without an active quest the click is reported with id -1, status NONE and progress -1.
	/// </summary>
	public void Show_Quest_Window(){
		if (QuestManager.active_quest != null) {
			QuestManager.ReportQuestData (LOG_EVENTS.QC_CLICK_SHOW_BTN, QuestManager.active_quest.quest_id,QuestManager.active_quest.quest_status,QuestManager.active_quest.quest_progress);
		} else {
			QuestManager.ReportQuestData (LOG_EVENTS.QC_CLICK_SHOW_BTN, -1,QuestStatus.QUEST_STATUS_NONE,-1);
		}
		showWindow (typeof(QuestWindowManager));
	}
}
