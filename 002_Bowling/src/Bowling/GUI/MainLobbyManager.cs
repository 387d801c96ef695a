/*
 * Runs the main lobby window: each Init or Refresh shows pending reward popups, the notification
 * shine, and the quest and replay buttons, then uses BetterInvoke to schedule delayed steps
 * (packs, tutorial, quest window, popups, analytics report). Init subscribes to challenge and
 * freespin manager events and requests their data; Hide unsubscribes them and cancels most delayed
 * calls, so the two are expected to pair. Completed challenge rewards are claimed in a chain: each
 * reward popup's close callback asks for the next one. The static OpenCount and isLogin make the
 * freespin auto-open and the longer first-login schedule depend on how often the lobby has opened.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using UnityEngine.UI;
using Models;
using UnityEngine.Events;

namespace Bowling.GUI
{
	public class MainLobbyManager : FloatinMenuWnd
	{
		[Header("MainLobbyManager")] 	
		public bool packShow = false;
		public PackFloatingManager packManager;

		public static int ShowPack = -1;
		public GameObject Replay;
		public GameObject Quest;
		public GameObject QuestAlarm;
		public Button Help;
		public GameObject Shining;
		/// <summary>
		/// Static, so it counts Init calls across every instance; the freespin auto-open only fires
		/// while it equals 1.
		/// </summary>
		static int OpenCount = 0;

		[SerializeField]
		private MainLobbyChallengeButton _btnChallenge;

		[SerializeField]
		private MainLobbyFreespinButton _btnFreespin;
		
		/// <summary>
		/// The share popup appears only when ShowShare is still false and a promocode exists, and
		/// ShowShare is set first so later calls fall through to plain text sharing; without a
		/// promocode it always shares plain text.
		/// </summary>
		public void TryShare()
		{
			if (!Managers.PlayerManager.ShowShare && !string.IsNullOrEmpty(Managers.PlayerManager.promocode))
			{
				Managers.PlayerManager.ShowShare = true;
				Singleton<PopupController>.Instance.CreateShare();
			}
			else
			{
				GeneralSharing.instance.OnShareSimpleText();
			}
		}

		/// <summary>
		/// Stored in PlayerPrefs with a default of 0; SetValue saves the current stat points as a
		/// baseline, and ShowPopups compares against it.
		/// </summary>
		public float CurrentStats
		{
			get
			{
				return PlayerPrefs.GetFloat("CurrentStats", 0);
			}
			set
			{
				PlayerPrefs.SetFloat("CurrentStats", value);
			}

		}

		public override void Refresh()
		{
			SetupWindow();
		}
		public void SetValue()
		{
			CurrentStats = Managers.PlayerManager.getStatPoints();
		}
		void OnEnable()
		{
			// Listeners are cleared first so repeated enabling does not stack click handlers that
			// would log and open HelpManager several times.
			Help.onClick.RemoveAllListeners();
			Help.onClick.AddListener(() => {

				var dict = new Dictionary<TypeData, object>();
				dict.Add(TypeData.CC_MAIN_MENU_HELP, null);
				InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);

				this.floatingMenu.showWindow(typeof(HelpManager));
			});
		}

		public void TryShowLoginPack()
		{
			if (EventManager.CheckLoginPackElement())
			{
				// A fresh list replaces any previous one, so the pack window sees only the current
				// login pack ids.
				PackFloatingManager.onlyOnePack = new List<int>();
				PackFloatingManager.onlyOnePack.AddRange(EventManager.GetLoginPackList());
				this.floatingMenu.showWindow(typeof(PackFloatingManager));
				ClientAnalitics.Instance.RegisterForShopping(typeof(PackFloatingManager), ClientAnalitics.ShopPlaces.EventPromo);
			}
		}

		public void ShowPopups()
		{
			Processing._instance.Hide ();
			packShow = true;
			TryShowLoginPack();

			if (PopupTellFriends.showPopup)
			{
				Singleton<PopupController>.Instance.CreateShare();
			}
			
			// The popup shows only for a gain above 1: with 10 stored, 11.5 now gives 1.5 and
			// shows it, while 11 gives exactly 1 and hides it.
			if ((Managers.PlayerManager.getStatPoints() - CurrentStats) > 1)
			{
				popup.SetActive(true);
			}
			else
			{
				popup.SetActive(false);
			}

			if (PopupRateUs.showRate)
			{
				// The flag is cleared before the popup is created, so each time it is set, rate-us
				// opens once.
				PopupRateUs.showRate = false;
				Singleton<PopupController>.Instance.CreateRateUs();
			}
		}
		/// <summary>
		/// Both quest objects are hidden first and shown again only for prepared, in-progress or
		/// ready quests; only prepared and ready turn on the alarm. Nothing shows during the
		/// tutorial, for unauthorized players, or when quest_id is -1.
		/// </summary>
		void ManageQuests()
		{
			this.Quest.gameObject.SetActive(false);
			QuestAlarm.SetActive(false);
			if(!TutorialManager._instance.isInTutorial() && Managers.PlayerManager.isPlayerAuthorized && 
			QuestManager.active_quest != null && QuestManager.active_quest.quest_id !=-1)
        	{
				switch (QuestManager.active_quest.quest_status)
				{
					case QuestStatus.QUEST_STATUS_NONE:
						break;
					case QuestStatus.QUEST_STATUS_PREPARED:
						this.Quest.gameObject.SetActive(true);
						QuestAlarm.SetActive(true);
						QuestManager.ReportQuestData(LOG_EVENTS.QC_SHOW_ACTION,
						QuestManager.active_quest.quest_id,
			            QuestManager.active_quest.quest_status,
			            QuestManager.active_quest.quest_progress
						);
						break;
					case QuestStatus.QUEST_STATUS_INPROGRESS:
						this.Quest.gameObject.SetActive(true);
						QuestManager.ReportQuestData(LOG_EVENTS.QC_SHOW_ACTION,
						QuestManager.active_quest.quest_id,
			            QuestManager.active_quest.quest_status,
			            QuestManager.active_quest.quest_progress
						);
						break;
					case QuestStatus.QUEST_STATUS_READY:
						this.Quest.gameObject.SetActive(true);
						QuestAlarm.SetActive(true);
						QuestManager.ReportQuestData(LOG_EVENTS.QC_SHOW_ACTION,
						QuestManager.active_quest.quest_id,
			            QuestManager.active_quest.quest_status,
			            QuestManager.active_quest.quest_progress
						);
						break;
					case QuestStatus.QUEST_STATUS_COMPLETED:
						break;
					case QuestStatus.QUEST_STATUS_CANCELLED:
						break;
					case QuestStatus.QUEST_STATUS_COOLDOWN:
						break;
				}
			}
		}
		void showQuest()
		{
			// openTime must hold a DateTime binary value as a decimal string; long.Parse throws
			// otherwise.
			System.DateTime oldDate = System.DateTime.FromBinary(long.Parse(QuestWindowManager.openTime));
			System.DateTime newDate = System.DateTime.Now;
			// Days counts whole days only, so 23 hours since the last open gives 0 and the window
			// stays closed.
			if (( newDate - oldDate).Days >= 1)
			{
				if (QuestManager.active_quest != null && QuestManager.active_quest.quest_id !=-1)
					{
						switch (QuestManager.active_quest.quest_status)
						{
							case QuestStatus.QUEST_STATUS_NONE:
								break;
							case QuestStatus.QUEST_STATUS_PREPARED:
								firstOpen=true;
								this.floatingMenu.showWindow(typeof(QuestWindowManager));
								QuestManager.ReportQuestData(LOG_EVENTS.QC_SHOW_ACTION,
								QuestManager.active_quest.quest_id,
								QuestManager.active_quest.quest_status,
								QuestManager.active_quest.quest_progress
								);
								break;
							case QuestStatus.QUEST_STATUS_INPROGRESS:
								break;
							case QuestStatus.QUEST_STATUS_READY:
								firstOpen=true;
								this.floatingMenu.showWindow(typeof(QuestWindowManager));
								QuestManager.ReportQuestData(LOG_EVENTS.QC_SHOW_ACTION,
								QuestManager.active_quest.quest_id,
								QuestManager.active_quest.quest_status,
								QuestManager.active_quest.quest_progress
								);
								break;
							case QuestStatus.QUEST_STATUS_COMPLETED:
								break;
							case QuestStatus.QUEST_STATUS_CANCELLED:
								break;
							case QuestStatus.QUEST_STATUS_COOLDOWN:
								break;
						}
					}
			}
		}

		public bool firstOpen=true;
		
		public override void Init()
		{
			OpenCount++;
			SetupWindow();
			// The challenge button starts non-interactable, and HandleChallengeUpdate
			// re-initialises it when the requested data arrives.
			_btnChallenge.OnClick += ShowChallenge;
			_btnChallenge.DisableInteractable();
			_btnFreespin.OnClick += ShowFreespin;

			// Handlers are attached before each request, so a reply raised during the request call
			// still reaches them.
			Managers.ChallengeManager.OnChallengeDataUpdated += HandleChallengeUpdate;
			Managers.ChallengeManager.RequestChallengeInfo();

			Managers.ChallengeManager.OnGetCompletedChallengeReward += HandlePickupReward;
			Managers.ChallengeManager.OnGetCompletedChallenges += HandleCompletedChallenges;
			Managers.ChallengeManager.RequestCompletedChallenges();

			// Called once directly so the freespin button reflects the current state before
			// waiting for later update events.
			HandleFreespinUpdated();
			Managers.FreespinManager.OnFreespinInfoUpdated += HandleFreespinUpdated;
		}

		private void HandleChallengeUpdate()
		{
			_btnChallenge.Init();
		}

		private void HandleFreespinUpdated()
		{
			// The button is interactable only while the manager holds spinner data.
			_btnFreespin.Interactable = Managers.FreespinManager.SpinnerData != null;
			_btnFreespin.Init();
		}

		private void HandleCompletedChallenges(List<mdl_Protocol_Completed_Challenge> completedChallenges)
		{
			// Ignores the passed list and starts the claim chain from
			// ChallengeManager.CompletedChallenges.
			OnRewardPickup();
		}

		private void HandlePickupReward(mdl_Protocol_Completed_Challenge reward)
		{
			Processing._instance.Hide();

			// Winner places get the reward popup; other places get a congratulation text built
			// from the place and challenge name. Both pass OnRewardPickup as the close callback to
			// claim the next reward.
			if (Managers.ChallengeManager.IsWinnerPlace(reward.placeReward))
			{
				Singleton<PopupController>.Instance.CreateChallengeReward(reward, OnRewardPickup);
			}
			else
			{
				string congratsText = string.Format(Managers.ChallengeManager.CHALLENGE_REWARD_CONGRATS_FORMAT, reward.placeReward.place, reward.challengeName);
				Singleton<PopupController>.Instance.CreateSimpleCongrats(congratsText, OnRewardPickup);
			}
		}

		/// <summary>
		/// Requests pickup of the first completed challenge and shows the spinner until
		/// HandlePickupReward hides it. Analytics are sent only when challenge data for that id is
		/// found.
		/// </summary>
		private void OnRewardPickup()
		{
			List<mdl_Protocol_Completed_Challenge> completedChallenges = Managers.ChallengeManager.CompletedChallenges;

			if (completedChallenges != null && completedChallenges.Count > 0)
			{
				Processing._instance.Show();
				Managers.ChallengeManager.RequestPickUpReward(completedChallenges[0].challengeID);
				mdl_Protocol_Challenge_Data challenge = Managers.ChallengeManager.GetChallengeForId(completedChallenges[0].challengeID);
				if(challenge != null){
					ClientAnalitics.Instance.ChallengePrize(challenge.room_id.ToString());
				}
			}
		}

		/// <summary>
		/// Editor button that requests the same pickup without the spinner or analytics.
		/// </summary>
		[EditorMiniButton]
		private void SendReward()
		{
			List<mdl_Protocol_Completed_Challenge> completedChallenges = Managers.ChallengeManager.CompletedChallenges;

			if (completedChallenges != null && completedChallenges.Count > 0)
			{
				Managers.ChallengeManager.RequestPickUpReward(completedChallenges[0].challengeID);
			}
		}

		private void SetupWindow()
		{
			if (Managers.PlayerManager.isPlayerAuthorized)
			{
				var nfi = new NumberFormatInfo();
				// A space group separator formats 1500 as "1 500".
				nfi.NumberGroupSeparator = " ";
				if (Managers.PlayerManager.friendsList.Count > 0)
				{
					// The friends reward is the per-friend stash times the friend count, for
					// example 100 coins for each of 3 friends gives "300".
					Singleton<PopupController>.Instance.Createreward((Managers.PlayerManager.stashed_coins_for_each_friend * Managers.PlayerManager.friendsList.Count).ToString("#,0", nfi),
				 	(Managers.PlayerManager.stashed_chips_for_each_friend * Managers.PlayerManager.friendsList.Count).ToString("#,0", nfi), PopupGetFriendsReward.PopupData.Friends);
				}
				if (Managers.PlayerManager.stackedCoins > 0 || Managers.PlayerManager.stackedChips > 0)
				{
					Singleton<PopupController>.Instance.Createreward(Managers.PlayerManager.stackedCoins.ToString("#,0", nfi),
					Managers.PlayerManager.stackedChips.ToString("#,0", nfi), PopupGetFriendsReward.PopupData.NewLevel);
				}
			}
		
			//check shining
			if (NotificationManager.showNewNotification)
			{
					Shining.SetActive(true);
			}
			else
			{
					Shining.SetActive(false);
			}

			// In compete mode a lost connection opens the disconnect window instead of leaving the
			// lobby as is.
			if (Connector.IsConnected == false && GameParams.getGameMode() == GameModes.COMPETE)
			{
				this.floatingMenu.showDisconnectWindow();
			}
			this.Replay.gameObject.SetActive(false);
			if (!TutorialManager._instance.isInTutorial())
			{
				//check replays
				if ((this.floatingMenu.infoManager.session_pl1.getSessionGames()[0].hasReplays() && this.floatingMenu.infoManager.session_pl1.getSessionGames()[0].ourPlayer) ||
			    (this.floatingMenu.infoManager.session_pl2.getSessionGames()[0].hasReplays() && this.floatingMenu.infoManager.session_pl2.getSessionGames()[0].ourPlayer))
				{
					this.Replay.gameObject.SetActive(true);
				}
			}

			// The handler is removed before it is added on every SetupWindow and Refresh, so
			// repeated refreshes keep one subscription until Hide removes it.
			QuestManager.questUpdated -= QuestManager_QuestUpdated;
			QuestManager.questUpdated += QuestManager_QuestUpdated;
			ManageQuests();

			Help.gameObject.SetActive(true);

			PackFloatingManager.isPostGame = false;
			//check for packs
			if (ItemManager.player_inventory.isEmpty())
			{
				Processing._instance.Show();
				//setup callback for whon it will be ready
				ItemManager.inventarLoad -= ItemManager_inventarLoad;
				ItemManager.inventarLoad += ItemManager_inventarLoad;
			}
			else
			{
				// On the first lobby open after the tutorial, free tickets open the freespin
				// window in place of the pack and popup schedule.
				if(ClientSideManager.tutorialComplete && Managers.FreespinManager.HasFreeTickets() && OpenCount == 1)
				{
					ShowFreespin();
				}

				else
				{
					// Scheduled order: tutorial at 0.1 s, packs at 2 s; on the first login also
					// the quest window at 1 s and popups at 3 s, afterwards popups at 0.5 s.
					this.BetterInvoke(ShowPacks, 2f);

					this.BetterInvoke(ShowTutorial, 0.1f);
					if(isLogin)
					{
						isLogin=false;
						this.BetterInvoke(showQuest, 1f);
						this.BetterInvoke(ShowPopups, 3f);
					}
					else
					{
						this.BetterInvoke(ShowPopups, 0.5f);
					}
				}
				
			}
			// The main-menu report is scheduled on every setup, whichever branch ran.
			this.BetterInvoke(reportInMain, 0.01f);
		}

		private void QuestManager_QuestUpdated(mdl_Procotol_Quest_Model arg1, mdl_Procotol_Quest_Model arg2)
		{
			ManageQuests();
		}


		/// <summary>
		/// Acts only when a login pack exists; the spinner shows only if popups have not yet run,
		/// and ShowPopups hides it 2 s later.
		/// </summary>
		public void TryShowPacks()
		{
			if(EventManager.CheckLoginPackElement())
			{
				if(!packShow)
				{
					Processing._instance.Show ();
				}
				this.BetterInvoke(ShowPopups, 2f);
			}
		}

		void ShowChallenge()
		{
			ClientAnalitics.Instance.MainMenuChallenge();
			this.floatingMenu.showWindow(typeof(ChallengeMainWindow));
		}

		void ShowFreespin()
		{
			this.floatingMenu.showWindow(typeof(FreespingWindow));
			if (!Managers.FreespinManager.HasFreeTickets())
			{
				// The shop source is registered only when the player has no free tickets.
				ClientAnalitics.Instance.RegisterForShopping(typeof(FreespingWindow), ClientAnalitics.ShopPlaces.MainMenuSpin);
			}
		}

		/// <summary>
		/// Indexed by backImageID from packManager.packdesing, so its length must cover every
		/// design's image id.
		/// </summary>
		public PackMainLobby[] packs;
		public PacksAnimation packroot;

		/// <summary>
		/// Hides every simple pack object first. If an owned complex pack exists, only the complex
		/// pack object is shown, using the last match in config order. Otherwise one object is
		/// shown for each owned simple pack.
		/// </summary>
		void ShowPacks()
		{
			foreach(var x in packs)x.gameObject.SetActive(false);
			
			bool ComplexPackActive = false;
			mdl_Shop_Item_Pack ComplexP = null;
			foreach(mdl_Shop_Item x in Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PACK, true))
			{
				// Shop packs the player owns no item for are skipped.
				if(ClientItemManager.getItemShop(x.itm_id).Count == 0)continue;
				mdl_Item item = ClientItemManager.getItemShop(x.itm_id).FirstOrDefault();
				if (((mdl_Shop_Item_Pack)x).subtype == PackType.COMPLEX)
				{ 
					ComplexPackActive = true;
					ComplexP = (mdl_Shop_Item_Pack)x;
				}
			}
			if(ComplexPackActive)
			{
				ObjectComplexPack.SetActive(true);
				mdl_Item_Pack item = (mdl_Item_Pack)ClientItemManager.getItemShop(ComplexP.itm_id)[0];
				
				// Remaining time is buy date plus hoursLasts minus server time in UTC: bought 10 h
				// ago with 48 h gives 38 h, shown as days "1" and hours "1","4".
				TimeSpan time = item.buyDate - SystemManager.GetServerTime().ToUniversalTime() + TimeSpan.FromHours(ComplexP.hoursLasts);
				Debug.LogError(time);
				ComplexDays.text = time.Days.ToString("0").ToString();
				// Hours are padded to two digits and each digit goes into its own Text, so
				// ComplexHours needs at least two entries.
				ComplexHours[0].text = time.Hours.ToString("00")[0].ToString();
				ComplexHours[1].text = time.Hours.ToString("00")[1].ToString();
				Button button = ObjectComplexPack.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				// Copied to a local so the click handler keeps this pack's id.
				int id = ComplexP.itm_id;
				button.onClick.AddListener(()=>
				{
					
					var dict = new Dictionary<TypeData, object>();
					dict.Add(TypeData.CC_MAIN_MENU_PROMOTION, null);
					InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);


					PackFloatingManager.id = id;
					this.floatingMenu.showWindow(typeof(PackFloatingManager));
					ClientAnalitics.Instance.RegisterForShopping(typeof(PackFloatingManager), ClientAnalitics.ShopPlaces.MainMenuPromo);
				});
			}
			else
			{
				ObjectComplexPack.SetActive(false);
				List <mdl_Item> itemspack = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where(x => !((mdl_Item_Pack)x).viewed && ClientItemManager.getShopItem(x) != null && ((mdl_Shop_Item_Pack)ClientItemManager.getShopItem(x)).subtype == PackType.SIMPLE).ToList();
				List <mdl_Item> itempacks = new List<mdl_Item>();

				// Rebuilt on each call so packroot only animates the objects chosen this time.
				packroot.packs = new List<GameObject>();
				foreach(mdl_Shop_Item x in Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PACK, true))
				{
					if (((mdl_Shop_Item_Pack)x).subtype == PackType.SIMPLE)
					{
						var p = ClientItemManager.getItemShop(x.itm_id);
						if(p.Count == 0)continue;
						itempacks.Add(p[0]);
					}
				}

				for(int i=0;i<itempacks.Count;i++)
				{
					// Single throws unless exactly one design matches the item id.
					int id = packManager.packdesing.Single(x => x.PackID == itempacks[i].item_id).backImageID;

					packroot.packs.Add(this.packs[id].gameObject);
					Button button = packs[id].GetComponent<Button>();
					button.onClick.RemoveAllListeners();

						// Copied per iteration because the handler would otherwise read the shared
						// loop variable i after the loop ends.
						int p = itempacks[i].item_id;
						button.onClick.AddListener(()=>
						{
							
							var dict = new Dictionary<TypeData, object>();
							dict.Add(TypeData.CC_MAIN_MENU_PROMOTION, null);
							InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);


								PackFloatingManager.id = p;
								this.floatingMenu.showWindow(typeof(PackFloatingManager));
								ClientAnalitics.Instance.RegisterForShopping(typeof(PackFloatingManager), ClientAnalitics.ShopPlaces.MainMenuPromo);
						});
					

				}
				packroot.gameObject.SetActive(true);
			}

			
		}
		public GameObject ObjectComplexPack;
		public Text ComplexDays;
		public Text[] ComplexHours;
		public GameObject popup;

		void ItemManager_inventarLoad(ITEM_GET_TYPE obj)
		{
			// Unsubscribes itself first, so each SetupWindow wait handles one load.
			ItemManager.inventarLoad -= ItemManager_inventarLoad;
			if(ClientSideManager.tutorialComplete && Managers.FreespinManager.HasFreeTickets() && OpenCount == 1)
			{
				ShowFreespin();
			}
			else
			{
				// This schedule shows the tutorial at 0.1 s, popups at 3 s and packs at 5 s.
				this.BetterInvoke(ShowTutorial, 0.1f);
				this.BetterInvoke(ShowPacks, 5);
				this.BetterInvoke(ShowPopups, 3);
			}
			
		}

		void ShowTutorial()
		{
			// The tutorial starts only if it is unfinished and the game is not already in tutorial
			// mode.
			if(!ClientSideManager.tutorialComplete && GameParams.getGameMode() != GameModes.TUTORIAL)
			{
				TutorialManager._instance.StartTutorial();
			}
		}

		public override void Hide()
		{
			// Removes every subscription made by Init and SetupWindow and cancels the scheduled
			// steps, so a hidden lobby does not react to manager events.
			ItemManager.inventarLoad -= ItemManager_inventarLoad;
			QuestManager.questUpdated -= QuestManager_QuestUpdated;

			Managers.ChallengeManager.OnChallengeDataUpdated -= HandleChallengeUpdate;
			Managers.ChallengeManager.OnGetCompletedChallenges -= HandleCompletedChallenges;
			Managers.ChallengeManager.OnGetCompletedChallengeReward -= HandlePickupReward;

			Managers.FreespinManager.OnFreespinInfoUpdated -= HandleFreespinUpdated;

			this.Replay.gameObject.SetActive(false);
			this.Help.gameObject.SetActive(false);
			Processing._instance.Hide();

			packroot.gameObject.SetActive(false);

			this.BetterCancelInvoke(ShowPacks);
			this.BetterCancelInvoke(reportInMain);
			this.BetterCancelInvoke(ShowPopups);
			this.BetterCancelInvoke(showQuest);
			_btnChallenge.OnClick -= ShowChallenge;
			_btnFreespin.OnClick -= ShowFreespin;
		}

		void reportInMain()
		{

			var dict = new Dictionary<TypeData, object>();
			dict.Add(TypeData.CC_MAIN_MENU, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);
			// Logs the main menu open to both the event log and ClientAnalitics.
			ClientAnalitics.Instance.LogMainMenuOpen(false);
		}

		public void ShowFriends()
		{
			
			var dict = new Dictionary<TypeData, object>();
			dict.Add(TypeData.MAIN_MENU_FRIENDS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);

			// Clears the flag that SetupWindow uses to turn on Shining.
			NotificationManager.showNewNotification = false;
			this.floatingMenu.showWindow(typeof(FriendsMain));
		}

		public void ShowReplay()
		{
			
			var dict = new Dictionary<TypeData, object>();
			dict.Add(TypeData.CC_MAIN_MENU_REPLAYER, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dict);

			//transfer to top screen
			this.floatingMenu.deactivateFloatingMenu();
			// Only the ball returner and bottom monitor positions switch to the top screen, and
			// the replayer position is reset first; upper screen and start position need no move.
			switch (GameParams.playerLocation)
			{
			case PLAYER_STATE.BALL_RETURNER:
			case PLAYER_STATE.BUTTOM_MONITOR:
				this.floatingMenu.dataObject.switchToTopScreenFromSmall();
				break;
			case PLAYER_STATE.UPPER_SCREEN:
			case PLAYER_STATE.START_POS:
				break;
			case PLAYER_STATE.REPLAYER:
				this.floatingMenu.dataObject.resetAfterMultiplayerReplay ();
					break;
			}
			//show replay buttons
			this.floatingMenu.dataObject.ShowReplayInterface(true);
		}
		/// <summary>
		/// Static and cleared by the first SetupWindow that takes the full schedule, so the quest
		/// window and the 3 s popup delay apply once.
		/// </summary>
		public static bool isLogin = true;
		public override void connectionStateChange()
		{
		}
	}
}
