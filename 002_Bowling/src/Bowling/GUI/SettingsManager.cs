/*
 * Drives the settings window: sound, vibration and hand sliders, Facebook linking and logout,
 * promo codes and the version line. Init resets the promo panels, subscribes seven handlers, loads
 * saved settings into the sliders and picks the Facebook or logout button. Hide removes the same
 * seven, so a second Init without Hide would call each handler twice. Facebook linking runs
 * LoginWithFacebook, then gotFacebookProfile, then a server check answered in authCheckMsg, which
 * may fetch and upload the avatar. Promo codes leave in SendPromo, and their answer arrives in
 * ItemManager_itemWorkPromoWorkerResult.
 */
namespace  Bowling.GUI
{	
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using Facebook.Unity;
			
	public class SettingsManager : FloatinMenuWnd
	{
		public Text versionText;

		public SettingsSlider sound;
		public SettingsSlider vibration;
		public SettingsSlider LeftRight;

		public Toggle everybody;
		public Toggle allowfriends;
		public Toggle notification;
		
		public Button restore;
		public Button facebook;
		public Button logout;

		public GameObject Result;
		public Text resultText;

		public GameObject PromoStart;

		public InputField promo;

		public Image PromoBorder;

		/// <summary>
		/// email, pass and authType hold the credentials used to load another player whose account
		/// already owns the Facebook id.
		/// </summary>
		private string email;
		private string pass;

		private sAuthenticationType authType;

		public void ShowPolicy()
		{
			Application.OpenURL("https://studio.example/privacy-policy/");
		}

		public void ShowFeedback()
		{
			// The page receives the current player's identifier as the uid query value.
			Application.OpenURL("https://studio.example/feedback/?uid=" + Managers.PlayerManager.PlayerIdentifier());
		}
		
		public override void connectionStateChange()
		{
		}

		public void ClosePromo()
		{
			promo.text = string.Empty;
			resultText.text = string.Empty;
		}

		public void SendPromo()
		{
			// The processing overlay stays up until ItemManager_itemWorkPromoWorkerResult hides it
			// when the answer arrives.
			Processing._instance.Show();
			ItemManager.TryMakePromo(promo.text, Managers.PlayerManager.PlayerIdentifier());
		}

		public override void Hide()
		{
			Receiver.PlayerReceiver.actionAuthenticationMsg   -= authCheckMsg;
			Managers.NetworkAvatarManager.avaUpLoadSuccessMsg -= avaUpLoadSuccessMsg;
			Managers.NetworkAvatarManager.avaUpLoadErrorMsg   -= avaUpLoadErrorMsg;
			
			Receiver.PlayerReceiver.plyLoginSuccessfully      -= HandleplyLoginSuccessfully;
			Receiver.PlayerReceiver.plyLoginUnSuccessfully    -= HandleplyLoginUnSuccessfully;
			Receiver.PlayerReceiver.playerEnableAuthResiver   -= HandleplayerEnableAuthResiver;
			
			ItemManager.itemWorkPromoWorkerResult -= ItemManager_itemWorkPromoWorkerResult;
		}

		void HandleplayerEnableAuthResiver (byte fb, byte google, byte email)
		{

		}

		/// <summary>
		/// Callback of fetchProfileImageForUserId from authCheckMsg. The texture is rescaled in
		/// place to the size calcNewAwatarDimentions returns, kept as the local avatar and uploaded
		/// with the player's id and HESH_PASS. Upload results only reach the log, through
		/// avaUpLoadSuccessMsg and avaUpLoadErrorMsg. Nothing happens when the player is not
		/// authorized.
		/// </summary>
		private void avatarRecived(string userID, Texture2D tex)
		{
			if (tex != null)
			{
				if (Managers.PlayerManager.isPlayerAuthorized)
				{
					DebugOnScreen.Log("Ava height " + tex.height + " Ava width " + tex.width);
					Vector2  newDimemnetions = SocialNetworkHelper.calcNewAwatarDimentions(tex.width, tex.height);			
					TextureScale.Bilinear(tex, (int)newDimemnetions.x,(int)newDimemnetions.y); 
					
					Connector.ava_worker.AddMyAvatar(tex);
					Connector.ava_worker.UploadAvatarToServer(Managers.PlayerManager.PlayerIdentifier(),Managers.PlayerManager.HESH_PASS,tex);
				}
			}
			else
			{
				DebugOnScreen.Log("No avatar recived from facebook");
			}
		}


		private void avaUpLoadSuccessMsg(int id)
		{
			DebugOnScreen.Log("Avatar upload success");
		}
		
		private void avaUpLoadErrorMsg(Avatar_Error err, int id)
		{
			DebugOnScreen.Log("Avatar upload ERROR "+err.ToString());
		}

		/// <summary>
		/// Callback of FB.LogInWithReadPermissions. On error, a tech popup shows the message. On
		/// success, and only for an authorized player with a token, the Facebook user id is checked
		/// on the server, and the answer comes later in authCheckMsg.
		/// </summary>
		void gotFacebookProfile(ILoginResult result)
		{
			if (result.Error != null)
			{
				Singleton<PopupController>.Instance.CreateTech(result.Error);

			}
			else 
			{
				AccessToken ac = AccessToken.CurrentAccessToken;

				if (ac != null && Managers.PlayerManager.isPlayerAuthorized)
				{
					Managers.PlayerManager.CheckAuthenticationMethod(ac.UserId, sAuthenticationType.AT_FB, string.Empty);
				}
			}
		}

		void HandleplyLoginUnSuccessfully(int error)
		{
			Debug.Log ("Error "+error);
		}

		/// <summary>
		/// After plyLoginSuccessfully fires, the game restarts, and the lobby opens only while
		/// Facebook is still logged in.
		/// </summary>
		void HandleplyLoginSuccessfully (int p_id, string pass)
		{
			floatingMenu.dataObject.restartGame (true);
			if (FB.IsLoggedIn) 
				
				floatingMenu.showWindow (typeof(MainLobbyManager));
		}
			
		public void LoginWithFacebook()
		{
			TapOnBall.ShowTapOnBall = false;

			// With a live Facebook session the login dialog is skipped, and the id goes straight
			// to the server check.
			if (FB.IsLoggedIn)
			{		
				AccessToken ac = AccessToken.CurrentAccessToken;
				
				if (Managers.PlayerManager.isPlayerAuthorized)
				{
					Managers.PlayerManager.CheckAuthenticationMethod(ac.UserId, sAuthenticationType.AT_FB, string.Empty);
				}
			}
			else
			{
				FB.LogInWithReadPermissions(new string[] {"public_profile", "email", "user_friends", "user_hometown", "user_location"}, gotFacebookProfile);
			}
		}

		/// <summary>
		/// Handles only A_CHECK answers for AT_FB. When answer is 1 and ret_p_id is this player,
		/// the buttons swap to logout. When it names another player, the credentials are kept and
		/// that player is requested after placeAuthorisationListeners is called. Any other answer
		/// links the id to the current player, loads Facebook info and fetches the avatar. In every
		/// branch the account counts as attached, the game mode resets to NONE/MODE1 and the
		/// inventory reinitializes.
		/// </summary>
		private void authCheckMsg(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string a_id)
		{
			if(metod == sAuthenticationMethod.A_CHECK)
			{
				if(type == sAuthenticationType.AT_FB)
				{
					if(answer == 1)
					{		
						if(ret_p_id == Managers.PlayerManager.PlayerIdentifier())
						{
							facebook.gameObject.SetActive(false);
							logout.gameObject.SetActive(true);
						}
						else
						{
							//this fb id is not equal to current player fb id
							email	 	= AccessToken.CurrentAccessToken.UserId;
							authType 	= sAuthenticationType.AT_FB;
							pass	 	= string.Empty;

							ClientSideManager._instance.placeAuthorisationListeners();
							Managers.PlayerManager.GetPlayerFromAuthenticationMethod(email,authType,pass,Application.platform.ToString());
						}
					}
					else
					{		
						Managers.PlayerManager.SetAuthenticationMethod(AccessToken.CurrentAccessToken.UserId, sAuthenticationType.AT_FB, string.Empty);
						FacebookManager.instance.GetInformation();
						SocialNetworkHelper.fetchProfileImageForUserId(AccessToken.CurrentAccessToken.UserId,avatarRecived, SocialNetworkHelper.AVATAR_WIDTH, SocialNetworkHelper.AVATAR_HEIGHT);
					}

					PopupOffline.fbAttached = true;

					GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);

					ItemManager.player_inventory.Init();
				}
			}
		}

		public override void Init ()
		{
			Result.SetActive (false);
			PromoStart.SetActive (true);

			Managers.NetworkAvatarManager.avaUpLoadSuccessMsg += avaUpLoadSuccessMsg;
			Managers.NetworkAvatarManager.avaUpLoadErrorMsg += avaUpLoadErrorMsg;
			
			Receiver.PlayerReceiver.actionAuthenticationMsg += authCheckMsg;
			Receiver.PlayerReceiver.plyLoginSuccessfully    += HandleplyLoginSuccessfully;
			Receiver.PlayerReceiver.plyLoginUnSuccessfully  += HandleplyLoginUnSuccessfully;
			Receiver.PlayerReceiver.playerEnableAuthResiver += HandleplayerEnableAuthResiver;

			ItemManager.itemWorkPromoWorkerResult += ItemManager_itemWorkPromoWorkerResult;

			sound.SetValue( GameParams.GetSetting(SettingType.G_SOUNDS));
			vibration.SetValue(GameParams.GetSetting(SettingType.VIBRATION));
			// G_LEFT_HAND is stored inverted relative to the slider: a saved 1 puts the slider at
			// 0, and LeftRightLogic flips it back.
			LeftRight.SetValue(1 - GameParams.GetSetting(SettingType.G_LEFT_HAND));
			everybody.isOn = false;
			allowfriends.isOn = false;
			notification.isOn = false;
			
			if (PopupOffline.fbAttached)
			{
				facebook.gameObject.SetActive(false);
				logout.gameObject.SetActive(true);
			}
			else
			{
				facebook.gameObject.SetActive(true);
				logout.gameObject.SetActive(false);
			}

			string host = string.Empty;
			// host is the first dot-separated label of redirectTo, so "a.b.c" gives "a". Split
			// returns at least one element for any string, so the length check always passes.
			string[] sm = Connector.redirectTo.Split('.');
            
			if(sm.Length > 0)
				host = sm[0];

			versionText.text = "<b>Version</b> " + Connector.Client_API_Version + " " + host + " " +  Managers.PlayerManager.PlayerIdentifier();
		}

		/// <summary>
		/// Ends the SendPromo round trip: the overlay hides, the input clears, and op_type picks
		/// the message and the colour of border and text. Refusals are red, codes already used are
		/// grey and success is green. Only TET_OK_BUY swaps PromoStart for the Result panel. An
		/// unlisted op_type leaves the text empty and the colours as before, but the border still
		/// appears.
		/// </summary>
		private void ItemManager_itemWorkPromoWorkerResult(ITEM_WORK iw,string promo_code,TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_id = -1)
		{
			Processing._instance.Hide();
			PromoStart.SetActive(true);

			string text = string.Empty;
			promo.text = string.Empty;

			Debug.LogError(op_type);

			switch (op_type)
			{
				case TRANS_ERROR_TYPE.PROMO_LEVEL_MORE_THAN_THREE:
					text = "Oops, you  reach Level 4";
					PromoBorder.color = new Color32(255,60,0,255);

					resultText.color = new Color32(255,60,0,255);
				break;
				case TRANS_ERROR_TYPE.PROMO_IS_NOT_PROMO:
				case TRANS_ERROR_TYPE.PROMO_CHECK_BUY_ERROR:
				case TRANS_ERROR_TYPE.PROMO_EXPIRED:
				case TRANS_ERROR_TYPE.PROMO_COUNT_LEFT_NONE:
				case TRANS_ERROR_TYPE.TET_ERROR_ERROR_PROHIBITED:
				case TRANS_ERROR_TYPE.ERROR_ALLOW_IS_FALSE:
					text = "Not valid";
					PromoBorder.color = new Color32(255,60,0,255);
					resultText.color = new Color32(255,60,0,255);
				break;

				case TRANS_ERROR_TYPE.PROMO_ALREADY_EXIST:
				case TRANS_ERROR_TYPE.PROMO_OWNER:
				case TRANS_ERROR_TYPE.PROMO_FRIENDS_ALREADY_ACTIVATED:
					PromoBorder.color = new Color32(112,112,112,255);
					resultText.color = new Color32(112, 112, 112, 255);
					text = "Already activated";
				break;

				case TRANS_ERROR_TYPE.TET_OK_BUY:
					PromoBorder.color = new Color32(135,200,55,255);
					resultText.color = new Color32(135,200,55,255);
					text = "Activated successfully";
					Result.SetActive(true);
					PromoStart.SetActive(false);
				break;

				case TRANS_ERROR_TYPE.PROMO_LEVEL_ERROR:
					text = "Oops, invalid for your level";
					PromoBorder.color = new Color32(255, 60, 0, 255);
					resultText.color = new Color32(255,60,0,255);
				break;
			}

			resultText.text = text;

			PromoBorder.gameObject.SetActive(true);
		}

		public override void Refresh()
		{
			if (PopupOffline.fbAttached)
			{
				facebook.gameObject.SetActive(false);
				logout.gameObject.SetActive(true);
			}
			else
			{
				facebook.gameObject.SetActive(true);
				logout.gameObject.SetActive(false);
			}
		}
				
		public void VibrationLogic(float status)
		{
			// The cast truncates, so 0.9 stores 0 and 1 stores 1.
			int val = (int)status;
			GameParams.SetSetting(SettingType.VIBRATION, val);
		}
		public void LeftRightLogic(float status)
		{
			int val = (int)status;
			// Stored inverted: slider 1 saves G_LEFT_HAND 0, matching the 1 - value read in Init.
			val = 1 - val;
			GameParams.SetSetting(SettingType.G_LEFT_HAND, val);
		}

		/// <summary>
		/// Signs out of Facebook, clears the attached flag, disconnects, deletes all PlayerPrefs
		/// and sends the player back to the offline window in ConnectingFirst state.
		/// </summary>
		public void LogOut()
		{
			FB.LogOut();
			Refresh();

			PopupOffline.fbAttached = false;
			Connector.Disconnect();
			PlayerPrefs.DeleteAll();

			PopupOffline.state = ConnectingWindowState.ConnectingFirst;
			GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);
			floatingMenu.showWindow(typeof(PopupOffline));
			((PopupOffline)floatingMenu.getWindow(typeof(PopupOffline))).updateWindow();
		}

		public void SoundsLogic(float status)
		{
			int val = (int)status;

			GameParams.SetSetting(SettingType.G_SOUNDS, val);
			// Unlike vibration and hand side, sound is also applied to the running game at once
			// through dataObject.
			floatingMenu.dataObject.applySetting(SettingType.G_SOUNDS, val);
		}
	}
}
