/*
 * A Unity test harness that drives the game's network managers through immediate-mode GUI buttons.
 * Start subscribes handlers to manager and connector events, then starts a connection with the
 * player ID and password saved in PlayerPrefs. OnGUI draws a fixed column of screen buttons that
 * set gui_status, then the screen that value selects. Callbacks write results into string fields
 * such as p_date_text, p_other_tesxt and game_chat, and OnGUI shows those fields on later frames.
 * The login and register callbacks save the ID and password back to PlayerPrefs, where Start and
 * the login screen read them.
 */
#region DEPENDENCIES
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveTra;
using ExitGames.Client.Photon;
using photon=ExitGames.Client.Photon;
using Models;

using Managers;
using Managers.Bowling;
using Managers.Billiards;
using System.Text;
using System.Security.Cryptography;
using Common;
#endregion

public class dbgplu : MonoBehaviour
{

	#region PRIVATE_MEMBERS
	private TextAsset ta;
	private byte[] bytes;
	private string login="name";
	private string pass = "pass";
	private string name = "name";
	private string city = "city";
	private string country = "country";
	/// <summary>
	/// Holds the text of the player id field. Screens 2 and 3 share it, and their buttons pass it
	/// to int.Parse, which throws if the text is not a whole number.
	/// </summary>
	private string p_id="0";
	/// <summary>
	/// Filled by the login and register callbacks and shown on the login screen while no game is
	/// found.
	/// </summary>
	private string p_date_text = string.Empty;
	/// <summary>
	/// Shared by the other-player callback and the friend-list callback, so whichever ran last
	/// decides what screens 2 and 3 show.
	/// </summary>
	private string p_other_tesxt = string.Empty;
	private string p_key=string.Empty;
	private string p_Value=string.Empty;
	private string p_key_value = string.Empty;
	public GameObject cube;

	private string game_string_data=string.Empty;
	/// <summary>
	/// Set from the time_show argument of gameTimeReciver and shown while a bowling game is found.
	/// </summary>
	private string game_string_time=string.Empty;

	private string msg = string.Empty;
	/// <summary>
	/// Each chat event appends to this text, which is drawn while the game is started.
	/// </summary>
	private string game_chat = string.Empty;

	/// <summary>
	/// Selects the screen OnGUI draws: 0 login/lobby, 1 register, 2 other player, 3 friends, 5
	/// tournament, 6 billiards; 4 draws nothing.
	/// </summary>
	int gui_status = 0;
	#endregion

	/// <summary>
	/// Static, so any code can set it; OnGUI draws it at the top of every GUI pass with myStyle.
	/// </summary>
	public static string ss_msg = string.Empty;
	public GUIStyle myStyle;
	Texture2D mail2 ;



	void SerealizeTest(){



	}

	void WriteY()
	{
		for (int i = 0; i < 1000; i++){
			Debug.Log ("Y");
		}
	}

	void WriteX()
	{
		for (int i = 0; i < 1000; i++){
			Debug.Log ("X");
		}
	}

	void TheadTest(){
		System.Threading.Thread t = new System.Threading.Thread(WriteY);
		t.Start();
	}

	//TEST COROtINES
	IEnumerator GetOne()
	{
		int ddee = 55;
		yield return new WaitForSeconds(4f);
		Debug.Log (ddee);

		// GetOther starts without being awaited. GetOne logs 55 after four seconds, then logs 1 at
		// once, and "rttt" appears about four seconds later.
		StartCoroutine(GetOther());

		ddee = 1;
		Debug.Log (ddee);
	}

	IEnumerator GetOther()
	{
		yield return new WaitForSeconds(4f);
		Debug.Log("rttt");
	}


	/// <summary>
	/// Every handler is subscribed before RunConnectSequence at the end, so connection status and
	/// login events raised during connecting reach this object.
	/// </summary>
	void Start () 
	{
		TestWork();

		Managers.ConfigManager.IsConfigParseError += (obj) => {
			Debug.Log("------------------ ERROR CONFIG PARESER "+obj+" ---------------- ");
		};

		// Logs the MD5 hex digest of the pass field, which uses the helper's UTF-16 encoding.
		Debug.Log (DHelpClass.Convert_String_MD5 (pass));
		Connector.serverStatusChanged += SrvStatusChanged;

		Receiver.PlayerReceiver.plyLoginSuccessfully 	   += PlayerLoginSuccessfull;
		Receiver.PlayerReceiver.plyRegistrSuccessfully   += PlayerRegisterSuccessfull;
		Receiver.PlayerReceiver.plyDateLoadSuccessfully  += OthePlayerLoad;		
		Managers.FriendsManager.friendsListLoadSuccessfully += FriendListLoad;

		Managers.NetworkAvatarManager.avaLoadComplit += HandleAvatarManageravaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg += (Avatar_Error error, int id) => { Loger.Log(error.ToString()); };

		BowlingGameManager.gameStatusReciver += (code) => { Loger.Log(code.ToString()); };
		// Only time_show is kept; status and start are ignored by this handler.
		BowlingGameManager.gameTimeReciver += (time_show, status, start) => {
			game_string_time = time_show.ToString();
		};
		BowlingGameManager.isGameStartReciver += () => {
			ss_msg = "Game Star";
		};
		BowlingGameManager.enteredNewMsg += (msg_txt, pId) => {
			// No separator is added here. The sender ends each message with "\n" (see Send Msg),
			// which keeps the chat one line per message.
			game_chat = game_chat+pId+" => "+msg_txt;
		};

		Connector.isAPIError += (obj) => { Loger.Log(obj.ToString()); };

		Managers.FriendsManager.newFriendGameRequest += (id, alias) => { Loger.Log(id+"  -  -  "+alias); };

		Managers.LeadeboardManager.leaderboardLoad += (board, leader_type, time_type) => {
			Loger.Log(board.Count+" "+leader_type+" "+time_type);
		};

		// Every split id the manager sends is marked with SetSplit(id, true), in the order of the
		// list.
		Managers.SplitMoneyGameManager.splitsIdSended += (splits_id, lvl) => {

			Debug.Log("splits_id.Count:"+splits_id.Count+" lvl:"+lvl);

			foreach (int id in splits_id) {
				Managers.SplitMoneyGameManager.SetSplit(id, true);
			}
		};

		Managers.Billiards.BilliardsGameManager.isGameFindReciver += (obj) => {
			Debug.Log ("STAY ON GAME OK");
		};
		Managers.Billiards.BilliardsGameManager.isGameStartReciver += () => {
			Debug.Log ("GAME START OK");
		};

		Managers.NetworkShareReplayManager.replay_share_ok += (p) => {
			Debug.Log("---------------- OK = "+p);
		};

		Managers.NetworkShareReplayManager.replay_share_error += (error) => {
			Debug.Log("--------------- error = "+error);
		};

		// Loads the "mail2" texture from a Resources folder; if the asset is absent,
		// Resources.Load returns null.
		mail2 = (Texture2D)Resources.Load ("mail2", typeof(Texture2D));

		// PlayerPrefs returns -1 for a missing "ID" and an empty string for a missing "Psw". The
		// login screen tests the same -1 sentinel.
		Connector._instance.RunConnectSequence (PlayerPrefs.GetInt ("ID",-1),PlayerPrefs.GetString ("Psw"));
	}

	void HandleAvatarManageravaLoadComplit (Texture t, int id)
	{
		Loger.Log ("TEXTURA_LOAD");

		// Puts the downloaded avatar on the cube's material; Set Avatar later reads this same
		// texture back for upload.
		cube.GetComponent<Renderer> ().material.mainTexture = t;
	}



	/// <summary>
	/// Unity may call this several times per frame. GUI.Button returns true only on the event that
	/// completes a click, so each button's action runs once per click.
	/// </summary>
	void OnGUI(){
		GUI.Label( new Rect (130, 0, 400, 800 ), new GUIContent(ss_msg),myStyle);

		if (GUI.Button (new Rect (10, 10, 100, 40),new GUIContent ("Login Screen"))) {
			gui_status = 0;
		}
		if (GUI.Button (new Rect (10, 50, 100, 40),new GUIContent ("Registr Screen"))) {
			gui_status = 1;
		}
		if (GUI.Button (new Rect (10, 90, 100, 40),new GUIContent ("Get Other\nPlayer"))) {
			gui_status = 2;
		}
		if (GUI.Button (new Rect (10, 130, 100, 40),new GUIContent ("Friends Work"))) {
			gui_status = 3;
		}

		if (GUI.Button (new Rect (10, 210, 100, 40),new GUIContent ("Get Avatar"))) {
			Connector.ava_worker.GetAvatarFromId(19);
		}
		if (GUI.Button (new Rect (10, 250, 100, 40),new GUIContent ("Set Avatar"))) {
			// The upload reads the cube's texture with an explicit Texture2D cast, which throws
			// InvalidCastException if that texture is of another type.
			if(PlayerManager.isPlayerAuthorized){
				
				Texture2D newa = (Texture2D)cube.GetComponent<Renderer> ().material.mainTexture;
				Connector.ava_worker.UploadAvatarToServer(PlayerManager.PlayerIdentifier(),PlayerManager.HESH_PASS,newa);
			}
		}

		if (GUI.Button (new Rect (10, 330, 100, 40),new GUIContent ("Turnament"))) {
			gui_status = 5;
		}

		/// BILLYARD

		if (GUI.Button (new Rect (10, 420, 100, 40),new GUIContent ("Billyard"))) {
			gui_status = 6;
		}

		if (GUI.Button (new Rect (10, 370, 100, 40),new GUIContent ("TestDo"))) {

			// Builds a turn message by hand: key 1 holds the G_TURN_SEND code, key 2 the
			// serialized throw (100 pins, foul set), and key 3 an empty string. It then passes
			// this to Connector.Sender with code 10.
			mdl_Client_Through ms = new mdl_Client_Through();
			ms.ct_downPins=100;
			ms.ct_foul = true;
			Dictionary<byte,object> receDate = new Dictionary<byte, object> ();
			receDate.Add ((byte)1,Game_Code.G_TURN_SEND);
			receDate.Add ((byte)2,ms.Serialize());
			receDate.Add ((byte)3,string.Empty);

			Connector.Sender(10,receDate,true);
		}

///SCREEN_LOGIN
		if (gui_status == 0) {

			if(!PlayerManager.isPlayerAuthorized){

				// The saved credentials are read again on each GUI pass, so a registration or
				// login that saves new values shows up at once.
				int p_id_p = PlayerPrefs.GetInt ("ID",-1);
				string pass_p = PlayerPrefs.GetString ("Psw",string.Empty);

				// An ID of -1 means nothing was saved by a register or login callback, so no Login
				// button is offered.
				if(p_id_p!=-1){
					if (GUI.Button (new Rect (270, 40, 100, 30),new GUIContent ("Login"))) {
						PlayerManager.LoginLocalPlayer (p_id_p,pass_p,null,string.Empty);
						Loger.Log ("Try Autorization");
					}
				}else{
					GUI.Label(new Rect (270, 40, 100, 30),new GUIContent ("PLS REGISTER FIRST"));
				}
			}else{
				// Before a game is found this branch shows lobby actions; afterwards it shows the
				// match text and in-game controls.
				if(!BowlingGameManager.isGameFind)
				{
					if (GUI.Button (new Rect (200, 10, 100, 30),new GUIContent ("Find Game"))) {
						BowlingGameManager.FindGame (1, COST_TYPE.CT_GAME);
					}

					if (GUI.Button (new Rect (200, 45, 100, 30),new GUIContent ("SEND VOTE"))) {
						VotingManager.SendVote (1,1,string.Empty);
					}

					if (GUI.Button (new Rect (200, 45, 100, 30),new GUIContent ("SEND VOTE"))) {
						VotingManager.SendVote (1,1,string.Empty);
					}

					if (GUI.Button (new Rect (400, 80, 100, 30),new GUIContent ("GET VOTE"))) {
						VotingManager.GetVote ();
					}

					if (GUI.Button (new Rect (300, 45, 100, 30),new GUIContent ("Get ITEM"))) {
						ItemManager.GetItem(ITEM_GET_TYPE.IGT_GET_ALL);
					}

					if (GUI.Button (new Rect (200, 90, 100, 30),new GUIContent ("Buy ITEM"))) {
						ItemManager.BuyItemRealValute(24,string.Empty,string.Empty,1,Validation_Platform.OS_IOS,false,1,SpinType.STROKER,string.Empty);
					}

					if (GUI.Button (new Rect (300, 90, 100, 30),new GUIContent ("Buy SERVICES"))) {
						ItemManager.BuyItemGameValute(3,COST_TYPE.CT_GAME,SpinType.NONE);
					}

					if (GUI.Button (new Rect (400, 90, 100, 30),new GUIContent ("Try Game"))) {
						Managers.SplitMoneyGameManager.TryStartSplitGame();
					}





					if (GUI.Button (new Rect (300, 10, 100, 30),new GUIContent ("Stop Find Game"))) {
						BowlingGameManager.StopFindGame ();
					}

					if (GUI.Button (new Rect (400, 10, 100, 30),new GUIContent ("Get Leader besr"))) {
						LeadeboardManager.GetLeaderboard (Leaderboard.averadgeScore,RATING_TYPE.RT_ALL_TIME);
					}




					if (GUI.Button (new Rect (500, 10, 100, 30),new GUIContent ("SETAutoriz"))) {
						PlayerManager.SetAuthenticationMethod("123123123123",sAuthenticationType.AT_FB,string.Empty);
					}
					if (GUI.Button (new Rect (600, 10, 100, 30),new GUIContent ("GETAutoriz"))) {
						PlayerManager.GetPlayerFromAuthenticationMethod("123123123123",sAuthenticationType.AT_FB,string.Empty,string.Empty);
					}




					GUI.Label(new Rect (200, 100, 400, 800 ), new GUIContent (p_date_text));
				}else{
					GUI.Label(new Rect (300, 10, 400, 800 ), new GUIContent(game_string_data));
					GUI.Label(new Rect (300, 40, 400, 800 ), new GUIContent(game_string_time));

					if (BowlingGameManager.IsGameStart)
					{
						// TextField returns the edited text each pass, so msg must be assigned
						// back for typing to persist.
						msg = GUI.TextField (new Rect (200, 70, 200, 20), msg);

						if (GUI.Button (new Rect (270, 100, 100, 30),new GUIContent ("Send Msg"))) {
							// The alias and a trailing newline are added here, which is what
							// separates lines in game_chat.
							BowlingGameManager.SendTextMsg(PlayerManager.getAlias()+" - "+msg+"\n");
							msg=string.Empty;
						}
						if (GUI.Button (new Rect (370, 100, 100, 30),new GUIContent ("Turn"))) {
							BowlingGameManager.SendThrough();
						}
						if (GUI.Button (new Rect (470, 100, 100, 30),new GUIContent ("Redy"))) {
							BowlingGameManager.RedyToTurn();
						}

						GUI.Label(new Rect (200, 130, 400, 800 ), new GUIContent(game_chat));
					}

					// Vote buttons are drawn while the manager's isVoite flag is set, whether or
					// not the game has started.
					if(BowlingGameManager.isVoite){

						if (GUI.Button (new Rect (270, 100, 100, 30),new GUIContent ("Vote 1"))) {
							BowlingGameManager.ReGameVoite(true);
						}

						if (GUI.Button (new Rect (370, 100, 100, 30),new GUIContent ("Vote -1"))) {
							BowlingGameManager.ReGameVoite(false);
						}
					}
				}


			}

		} else if (gui_status == 1) {
///SCREEN_REGISTR
			if(!PlayerManager.isPlayerAuthorized){

				// A guest registration; on success PlayerRegisterSuccessfull saves the new ID and
				// password and switches back to screen 0.
				if (GUI.Button (new Rect (380, 120, 100, 30),new GUIContent ("Registr Short"))) {
					PlayerManager.RegistrLocalPlayerGuest (string.Empty);
					Loger.Log ("Try Rigistration");
				}


			}

		} else if (gui_status == 2) {
///SCREEN_GET_PLAYER_AND_SEND_MSG
			if (PlayerManager.isPlayerAuthorized) {

				p_id = GUI.TextField (new Rect (200, 10, 120, 20), p_id);
				if (GUI.Button (new Rect (380, 40, 100, 30),new GUIContent ("Add To Friend"))) {
					Managers.FriendsManager.addToFiends(int.Parse(p_id));
					Loger.Log ("Try Add to Friend");
				}
				if (GUI.Button (new Rect (270, 40, 100, 30),new GUIContent ("Get Player"))) {
					PlayerManager.GetOtherPlayerData (int.Parse (p_id));
					Loger.Log ("Try Get Other Player Data");
				}

				if (GUI.Button (new Rect (490, 40, 100, 30),new GUIContent ("Send Token"))) {
					// Sends a fixed literal string as the iOS token.
					PlayerManager.SendIOSToken ("jflksjf0weurokfsdlfwpfpjpr");
				}


				GUI.Label(new Rect (200, 80, 400, 800 ), new GUIContent ( p_other_tesxt));
			}
		} else if (gui_status == 3) {
			if (PlayerManager.isPlayerAuthorized) {
				if (GUI.Button (new Rect (200, 10, 100, 30),new GUIContent ("Get Friends"))) {
					FriendsManager.GetMyFriendsList ();
					Loger.Log ("Try Get Friends");

				}
				p_id = GUI.TextField (new Rect (200, 40, 120, 20), p_id);


				// "Try Add" sends a friend request for p_id. "Add" and "No Add" answer a request
				// from p_id with STATUS_ADD or STATUS_NOT_ADD.
				if (GUI.Button (new Rect (200, 60, 100, 30),new GUIContent ("Try Add"))) {
					Managers.FriendsManager.addToFiends(int.Parse(p_id));
				}

				if (GUI.Button (new Rect (300, 60, 100, 30),new GUIContent ("Add"))) {
					Managers.FriendsManager.addApproveAddToFiends(int.Parse(p_id),FriendsStatus.STATUS_ADD);
				}
				if (GUI.Button (new Rect (400, 60, 100, 30),new GUIContent ("No Add"))) {
					Managers.FriendsManager.addApproveAddToFiends(int.Parse(p_id),FriendsStatus.STATUS_NOT_ADD);
				}

				if (GUI.Button (new Rect (200, 100, 100, 30),new GUIContent ("Get Game"))) {
					// Invites the player in p_id to a game with arguments 1 and 0; "Yes" answers
					// that player's invite with 1, 1, 0.
					Managers.FriendsManager.InviteFriendsToGame(int.Parse(p_id),1,0);
				}
				if (GUI.Button (new Rect (300, 100, 100, 30),new GUIContent ("All Request"))) {
					Managers.FriendsManager.GetMyInvite(PlayerManager.PlayerIdentifier());
				}

				if (GUI.Button (new Rect (400, 100, 100, 30),new GUIContent ("Yes"))) {
					Managers.FriendsManager.SetAnswToInvite(int.Parse(p_id),1,1,0);
				}


				GUI.Label(new Rect (200, 150, 400, 800 ), new GUIContent ( p_other_tesxt));
			}
		} else if (gui_status == 4) {
			
		} else if (gui_status == 5) {
			if (PlayerManager.isPlayerAuthorized) {
				if (GUI.Button (new Rect (200, 10, 100, 30),new GUIContent ("Find Tur"))) {
					Managers.STurnamentManager.StartFindTur(1, COST_TYPE.CT_GAME);
				}
				if (GUI.Button (new Rect (300, 10, 100, 30),new GUIContent ("Stop Find Tur"))) {
					Managers.STurnamentManager.StopFindTur ();
				}

				// The room's stage picks the column (x 300, 450 or 600), and index minus stage
				// picks the row. For example, if index exceeds stage by 2, then inY is 100 and the
				// two player buttons sit at y 110 and 150.
				if (Managers.STurnamentManager.isTurnametnPlay) {
					int inT = 0;

					foreach (mdl_ST_Room room in Managers.STurnamentManager.tur.turnament_room.Values) {
						if(room.stage==(int)TURNAMENT_STAGE.TS_FINAL){
							int inY =(room.index-room.stage)*50;

							// These buttons only display the player ids; their click results are
							// not read.
							GUI.Button(new Rect(300,10+inY,100,30),new GUIContent(GetPlyId(room,0)));
							GUI.Button(new Rect(300,50+inY,100,30),new GUIContent(GetPlyId(room,1)));
							inT++;

						} else if(room.stage==(int)TURNAMENT_STAGE.TS_1_H){
							int inY =(room.index-room.stage)*50;

							GUI.Button(new Rect(450,10+inY,100,30),new GUIContent(GetPlyId(room,0)));
							GUI.Button(new Rect(450,50+inY,100,30),new GUIContent(GetPlyId(room,1)));
							inT++;
						} else if(room.stage==(int)TURNAMENT_STAGE.TS_2_H){
							int inY =(room.index-room.stage)*50;

							GUI.Button(new Rect(600,10+inY,100,30),new GUIContent(GetPlyId(room,0)));
							GUI.Button(new Rect(600,50+inY,100,30),new GUIContent(GetPlyId(room,1)));
							inT++;
						}
					}
				}
			}
		}

		else if (gui_status == 6) {
		if (PlayerManager.isPlayerAuthorized) {
			if (GUI.Button (new Rect (200, 10, 100, 30),new GUIContent ("Find Game"))) {
					BilliardsGameManager.FindGame(1, COST_TYPE.CT_GAME);
			}
			if (GUI.Button (new Rect (200, 60, 100, 30),new GUIContent ("REDY"))) {
					BilliardsGameManager.RedyToPlay();
			}

		}
	}


	}


	/// <summary>
	/// Returns the player at position inx as text only if the list has at least inx+1 entries. With
	/// one player, inx 0 gives that id and inx 1 gives "NONE".
	/// </summary>
	string GetPlyId(mdl_ST_Room room,int inx){
		if (room.players.Count>=(inx+1)){
			return room.players[inx].ToString();
		}
		return "NONE";
	}

#region PRIVATE_METHODS
	/// <summary>
	/// Logs every status code. When the state becomes STATE_GAME_CONNECTED, it sends a fixed "msg"
	/// through the billiards manager.
	/// </summary>
	private void SrvStatusChanged(Connector.ConnectState state, StatusCode statusCode ){

		Loger.Log(statusCode.ToString());

		if (state == Connector.ConnectState.STATE_GAME_CONNECTED) {
			Managers.Billiards.BilliardsGameManager.SendTextMsg("msg");
		}
	}

	private void ShowRepaly(byte[] data){
		string s = System.Text.Encoding.ASCII.GetString(data);
		Debug.Log(s);
	}



	/// <summary>
	/// Saves the new ID and password to PlayerPrefs, where Start and the login screen read them. It
	/// then returns to screen 0 with an ID, name and balance summary.
	/// </summary>
	private void PlayerRegisterSuccessfull(int n,string p)
	{
		PlayerPrefs.SetInt("ID",n);
		PlayerPrefs.SetString("Psw",p);

		gui_status = 0;

		p_date_text = "ID - "+PlayerManager.PlayerIdentifier()+"\nName - "+PlayerManager.getAlias()+"\nBalance - "+PlayerManager.getCoins()+"\n";
	}

	/// <summary>
	/// Saves the same credentials as registration. It then appends one "key = value" line for each
	/// entry in the player's statistic dictionary after the summary.
	/// </summary>
	private void PlayerLoginSuccessfull(int n,string p)
	{
		PlayerPrefs.SetInt ("ID",n);
		PlayerPrefs.SetString ("Psw",p);

		gui_status = 0;

		p_date_text = "ID - "+PlayerManager.PlayerIdentifier()+"\nName - "+PlayerManager.getAlias()+"\nBalance - "+PlayerManager.getCoins()+"\n";

		foreach(KeyValuePair<string,int> entry in PlayerManager.getStatistic().p_Statistic_Dic){
			p_date_text = p_date_text+entry.Key+" = "+entry.Value.ToString()+"\n";
		}
	}

	private void OthePlayerLoad(mdl_Player_Data ply)
	{	
		// Builds the profile text from the loaded player's fields; the statistic lines that follow
		// are appended one per dictionary entry.
		p_other_tesxt = "ID - "+ply.p_ID +"\nName - "+ply.p_Alias+"\nEmail - "+ply.p_Email+"\nBalance - "+ply.p_Balance+"\nGender - "+ply.gender+"\nCity - "+ply.p_City+"\nCountry - "+ply.p_Country+"\n\nStatistic\n";

		foreach(KeyValuePair<string,int> entry in ply.p_Statistic.p_Statistic_Dic){
			p_other_tesxt = p_other_tesxt+entry.Key+" = "+entry.Value.ToString()+"\n";
		}
	}

	private void FriendListLoad(Dictionary<int,mdl_Friend_Data> friendList)
	{
		// Cleared first, so each friend-list load replaces the screen text rather than adding to
		// it.
		p_other_tesxt = string.Empty;

		foreach(mdl_Friend_Data entry in friendList.Values){
			p_other_tesxt = p_other_tesxt+entry.fr_id+" - "+entry.fr_name+"\n";
		}

		p_other_tesxt=p_other_tesxt+"\nMy Requser:\n";

		// The request lists are read from FriendsManager as they stand when this callback runs,
		// each line as "from(id) => to(id) = status".
		foreach(KeyValuePair<int,mdl_Request_To_Friend> u in FriendsManager.FromMeRequestList){
			p_other_tesxt=p_other_tesxt+u.Value.user_from_name+"("+u.Value.user_from+") => "+u.Value.user_to_name+"("+u.Value.user_to+") = "+u.Value.status+"\n";
		}

		p_other_tesxt=p_other_tesxt+"\nTo Me Requser:\n";

		foreach(KeyValuePair<int,mdl_Request_To_Friend> u in FriendsManager.ToMeRequestList){
			p_other_tesxt=p_other_tesxt+u.Value.user_from_name+"("+u.Value.user_from+") => "+u.Value.user_to_name+"("+u.Value.user_to+") = "+u.Value.status+"\n";
		}
	}

	private void GameFind()
	{
		int inx = 0;

		game_string_data=string.Empty;

		foreach(string entry in BowlingGameManager.MachDate.ply_Alias){
			game_string_data=game_string_data+"["+inx+"] "+entry+"\n";
			inx++;
		}
	}

	void TestWork(){
		
		
	}


#endregion

}
