/*
 * Builds the head-to-head post-match screen and handles its buttons. Init fills both player panels
 * from BowlingGameManager.MachDate: our own slot goes to player1 and the opponent's slot goes to
 * player2. Init also wires the rematch or next-game button and the leave button. OnEnable and
 * OnDisable manage three static subscriptions. Init attaches the friend and challenge handlers and
 * the button clicks, and Hide detaches them, so every Init needs a matching Hide. An experience
 * update sets ShowAnimation, which the next Init consumes to play the star and reward animations.
 * Rematch votes from both players meet in ShowBoobles.
 */
using System.Collections.Generic;
using Managers;
using Managers.Bowling;
using Models;
using Receiver;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Common;

namespace Bowling.GUI
{
	public class HTHPostGame : FloatinMenuWnd
	{
		public UnityEvent OnInit;
		public UnityEvent OnHide;
		public HTHPlayerPrefab player1;
		public HTHPlayerPrefab player2;
		public Texture defaultTex;
		public Image winner1;
		public Image winner2;
		public GameObject stars;
		public GameObject coins;
		public GameObject chips;
		/// <summary>
		/// Last experience gain from PlayerReceiver. Init shows it on the stars as "+N".
		/// </summary>
		private int experienceCount;
		private bool showcoins;
		public Text score1;
		public Text score2;
		public GameObject Replay;
		public Text starText;
		public GameObject Player1Label;
		public GameObject Player2LabelRematch;
		public GameObject Player2LabelLeave;

		public GameObject friends;

		public GameObject add_friend;

		[SerializeField]
		private UIButton _btnRematch;

		[SerializeField]
		private Image _imgRematchPrice;

		[SerializeField]
		private Text _lblRematchPrice;

		[SerializeField]
		private UIButton _btnLeave;

		public static bool PlayAnimation = false;

		/// <summary>
		/// Opponent rematch state as set in this class: 0 means nothing yet (also reset when a game
		/// is found), 1 means the opponent wants a rematch, 2 means the rematch failed.
		/// </summary>
		public int Player2Play = 0;

		/// <summary>
		/// True once the local player has voted for a rematch. ShowBoobles shows the opponent's
		/// leave label only while this is set.
		/// </summary>
		public bool currentPlayerVoite;

		/// <summary>
		/// Set by an experience update and read then cleared by Init, so each update plays the
		/// reward animations at most once.
		/// </summary>
		public bool ShowAnimation;

		/// <summary>
		/// These handlers stay attached for the whole enabled lifetime, unlike the per-show
		/// handlers added in Init. OnDisable removes the same three.
		/// </summary>
		public void OnEnable()
		{
			BowlingGameManager.rematchStarted += BowlingGameManager_rematchStarted;
			// The replay button stays hidden until Init finds a recorded replay for our side.
			Replay.SetActive(false);
			PlayerReceiver.updateExperience += PlayerReceiver_UpdateExperience;
			BowlingGameManager.isGameFindReciver += H2HManager_EndSessionGame;
		}

		private void FriendsManager_friendsListLoadSuccessfully(Dictionary<int, mdl_Friend_Data> friendList)
		{
			UpdateFriends();
		}

		private void HandlefriendsRequestTo(mdl_Request_To_Friend requestList)
		{
			UpdateFriends();
		}

		private void HandlefriendsRequestFrom(mdl_Request_To_Friend requestList)
		{
			UpdateFriends();
		}

		public void OnDisable()
		{
			BowlingGameManager.rematchStarted -= BowlingGameManager_rematchStarted;
			PlayerReceiver.updateExperience -= PlayerReceiver_UpdateExperience;
			BowlingGameManager.isGameFindReciver -= H2HManager_EndSessionGame;
		}

		public override void connectionStateChange()
		{
		}

		/// <summary>
		/// Clears our vote and the rematch state, then opens the main lobby with either the
		/// challenge window or the head-to-head lobby on top. IsChallengeGame is read before it is
		/// reset, so the reset must stay after the branch.
		/// </summary>
		private void Leave()
		{
			currentPlayerVoite = false;
			BowlingGameManager.rematchState(false);
			base.floatingMenu.showWindow(typeof(MainLobbyManager));
			if (BowlingGameManager.IsChallengeGame)
			{
				base.floatingMenu.showWindow(typeof(ChallengeMainWindow));
			}
			else
			{
				base.floatingMenu.showWindow(typeof(HTHLobbyManager));
			}
			BowlingGameManager.IsChallengeGame = false;
			PlayerManager.finalyLeaveGame();
		}

		/// <summary>
		/// Logs the click and reports our rematch vote. It shows our label and disables the button
		/// so we vote only once. ShowBoobles then reacts to any vote the opponent already made.
		/// </summary>
		private void VoiteForRematch()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_POSTMATCH_REMATCH, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_POSTMATCH, data);
			BowlingGameManager.rematchState(true);
			Player1Label.SetActive(true);
			_btnRematch.Interactable = false;
			currentPlayerVoite = true;
			ShowBoobles();
		}

		/// <summary>
		/// Next-game path for challenge games. The result handler is attached before the request so
		/// the reply is caught, and Hide detaches it. With tickets left, a ticket is used.
		/// Otherwise coins must cover extra_game_price: a price of 50 with 40 coins opens the
		/// no-money popup and sends no request.
		/// </summary>
		private void VoiteForReplayChallenge()
		{
			mdl_Protocol_Rating_Table lastMatchRating = ChallengeManager.LastMatchRating;
			mdl_Protocol_Challenge_Data challengeForId = ChallengeManager.GetChallengeForId(lastMatchRating.challenge_id);
			ChallengeManager.OnPlayChallenge += HandlePlayChallengeGame;
			if (challengeForId.tickets_left > 0)
			{
				ChallengeManager.RequestPlayGame(challengeForId.id);
				ClientAnalitics.Instance.ChallengePostmatchNext(ClientAnalitics.last_challenge_roomID.ToString());
			}
			else
			{
				if (challengeForId.extra_game_price > PlayerManager.getCoins())
				{
					Singleton<PopupController>.Instance.CreateNoMoney(COST_TYPE.CT_GAME);
					return;
				}
				ChallengeManager.RequestPlayGame(challengeForId.id);
				ClientAnalitics.Instance.ChallengePostmatchNextCoins(ClientAnalitics.last_challenge_roomID.ToString());
			}
		}

		private void HandlePlayChallengeGame(ChallengeCommandResult result)
		{
			// Any non-zero result disables the button. Zero marks the coming match as a challenge
			// game, so Leave and Init later take their challenge branches.
			if (result != 0)
			{
				_btnRematch.Interactable = false;
			}
			else
			{
				BowlingGameManager.IsChallengeGame = true;
			}
		}

		/// <summary>
		/// With Player2Play 1, the opponent's rematch label replaces the leave label. With 2, the
		/// leave label is shown only if we have voted too. In every other case the labels stay as
		/// they are.
		/// </summary>
		private void ShowBoobles()
		{
			if (Player2Play == 1)
			{
				Player2LabelLeave.gameObject.SetActive(false);
				Player2LabelRematch.gameObject.SetActive(true);
			}
			if (Player2Play == 2 && currentPlayerVoite)
			{
				Player2LabelLeave.gameObject.SetActive(true);
				Player2LabelRematch.gameObject.SetActive(false);
			}
		}

		private void H2HManager_EndSessionGame(int id)
		{
			// A new game has been found, so the opponent's old rematch vote must not carry over.
			Player2Play = 0;
		}

		/// <summary>
		/// Logs the choice, closes the floating menu and adjusts the view to where the player
		/// stands. From the ball returner or bottom monitor the view switches to the top screen.
		/// The upper screen and start position need no change. An earlier replayer state is reset
		/// first. The rematch is then cancelled and the game left.
		/// </summary>
		public void ShowReplay()
		{
			currentPlayerVoite = false;
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_POSTMATCH_REPLAYER, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_POSTMATCH, data);
			base.floatingMenu.deactivateFloatingMenu();
			switch (GameParams.playerLocation)
			{
			case PLAYER_STATE.BALL_RETURNER:
			case PLAYER_STATE.BUTTOM_MONITOR:
				base.floatingMenu.dataObject.switchToTopScreenFromSmall();
				break;
			case PLAYER_STATE.UPPER_SCREEN:
			case PLAYER_STATE.START_POS:
				break;
			case PLAYER_STATE.REPLAYER:
				base.floatingMenu.dataObject.resetAfterMultiplayerReplay();
				break;
			}
			base.floatingMenu.dataObject.ShowReplayInterface(false);
			BowlingGameManager.rematchState(false);
			PlayerManager.finalyLeaveGame();
		}

		public override void Hide()
		{
			// Undoes the changes Init made: restores the top menu holders, removes the per-show
			// handlers and clicks, and clears the vote and labels.
			base.floatingMenu.TopMenuHolder.SwitchAllHolders(true);
			FriendsManager.friendsListLoadSuccessfully -= FriendsManager_friendsListLoadSuccessfully;
			FriendsManager.friendsRequestFrom -= HandlefriendsRequestFrom;
			FriendsManager.friendsRequestTo -= HandlefriendsRequestTo;
			ChallengeManager.OnPlayChallenge -= HandlePlayChallengeGame;
			ChallengeManager.ClearLastMatch();
			Player2LabelLeave.SetActive(false);
			Player2LabelRematch.SetActive(false);
			Player1Label.SetActive(false);
			_btnRematch.OnClick -= VoiteForRematch;
			_btnRematch.OnClick -= VoiteForReplayChallenge;
			_btnLeave.OnClick -= Leave;
			currentPlayerVoite = false;
			// Rewinds each star and coin animator to the start of its default state and
			// deactivates it, so the next show plays from the first frame.
			for (int i = 0; i < stars.transform.childCount; i++)
			{
				Animator component = stars.transform.GetChild(i).GetComponent<Animator>();
				if (component != null)
				{
					component.Play(0, 0, 0f);
					component.gameObject.SetActive(false);
				}
			}
			for (int j = 0; j < coins.transform.childCount; j++)
			{
				Animator component2 = coins.transform.GetChild(j).GetComponent<Animator>();
				if (component2 != null)
				{
					component2.Play(0, 0, 0f);
					component2.gameObject.SetActive(false);
				}
			}
			Replay.SetActive(false);
			OnHide.Invoke();
			stars.SetActive(false);
			coins.SetActive(false);
			chips.SetActive(false);
		}

		/// <summary>
		/// Our player number picks the opponent's index. When we are number 2 the opponent is
		/// ply_id[0]; otherwise it is ply_id[1]. Runs from Init and again whenever FriendsManager
		/// reports a list or request change.
		/// </summary>
		public void UpdateFriends()
		{
			int num = 1;
			int num2 = 2;
			if (BowlingGameManager.MachDate != null && BowlingGameManager.MachDate.ply_id != null)
			{
				num = BowlingGameManager.getOurPlayerNumber();
				num2 = 2;
				if (num == 2)
				{
					num2 = 1;
				}
			}
			if (BowlingGameManager.MachDate.isBotGame)
			{
				add_friend.SetActive(false);
				friends.SetActive(false);
				return;
			}
			// Existing friends and pending requests in either direction show the friends widget.
			// FRIENDS_REQUESTS and NONE offer the add-friend button instead.
			switch (FriendsManager.GetPlayerType(BowlingGameManager.MachDate.ply_id[num2 - 1]))
			{
			case TypeOfFriend.CALLING_TO_ME:
			case TypeOfFriend.IAM_CALLING:
			case TypeOfFriend.FRIENDS:
				add_friend.SetActive(false);
				friends.SetActive(true);
				break;
			case TypeOfFriend.FRIENDS_REQUESTS:
			case TypeOfFriend.NONE:
				add_friend.SetActive(true);
				friends.SetActive(false);
				break;
			case TypeOfFriend.SENT_REQUESTS:
				add_friend.SetActive(false);
				friends.SetActive(true);
				break;
			}
		}

		public override void Init()
		{
			// Hides the store and profile parts of the top menu. Hide restores all holders.
			base.floatingMenu.TopMenuHolder.SwitchStoreControlForChips(false);
			base.floatingMenu.TopMenuHolder.SwitchStoreControlForCoins(false);
			base.floatingMenu.TopMenuHolder.SwitchHolderForProfile(false);
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.POSTMATCH, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, data);
			FriendsManager.friendsRequestFrom += HandlefriendsRequestFrom;
			FriendsManager.friendsRequestTo += HandlefriendsRequestTo;
			FriendsManager.friendsListLoadSuccessfully += FriendsManager_friendsListLoadSuccessfully;
			// Resets the button first, because an earlier show may have disabled it or shown the
			// price.
			_btnRematch.Interactable = true;
			_imgRematchPrice.gameObject.SetActive(false);
			_lblRematchPrice.gameObject.SetActive(false);
			// Challenge games relabel the button "Next game". It stays enabled only when both the
			// last match rating and its challenge are known. The price is shown only when
			// tickets_left is 0.
			if (BowlingGameManager.IsChallengeGame)
			{
				_btnRematch.SetLabel("Next game");
				_btnRematch.OnClick += VoiteForReplayChallenge;
				mdl_Protocol_Rating_Table lastMatchRating = ChallengeManager.LastMatchRating;
				if (lastMatchRating != null)
				{
					mdl_Protocol_Challenge_Data challengeForId = ChallengeManager.GetChallengeForId(lastMatchRating.challenge_id);
					if (challengeForId != null)
					{
						if (challengeForId.tickets_left == 0)
						{
							_imgRematchPrice.gameObject.SetActive(true);
							_lblRematchPrice.gameObject.SetActive(true);
							_lblRematchPrice.text = challengeForId.extra_game_price.ToString();
						}
					}
					else
					{
						_btnRematch.Interactable = false;
					}
				}
				else
				{
					_btnRematch.Interactable = false;
				}
			}
			else
			{
				_btnRematch.SetLabel("Rematch");
				_btnRematch.OnClick += VoiteForRematch;
				// A rematch against a bot is not offered.
				if (BowlingGameManager.MachDate.isBotGame)
				{
					_btnRematch.Interactable = false;
				}
			}
			_btnLeave.OnClick += Leave;
			stars.SetActive(false);
			chips.SetActive(false);
			coins.SetActive(false);
			OnInit.Invoke();
			// Uses the same opponent-index rule as UpdateFriends.
			int num = 1;
			int num2 = 2;
			if (BowlingGameManager.MachDate != null && BowlingGameManager.MachDate.ply_id != null)
			{
				num = BowlingGameManager.getOurPlayerNumber();
				num2 = 2;
				if (num == 2)
				{
					num2 = 1;
				}
			}
			// Both avatars show defaultTex until LoadAvatar replaces them.
			player1.avatar.texture = defaultTex;
			player2.avatar.texture = defaultTex;
			player1.username.text = PlayerManager.getAlias();
			player1.lvl.text = PlayerManager.GetPlayerLevel().ToString();
			player1.LoadAvatar(PlayerManager.PlayerIdentifier());
			player2.LoadAvatar(BowlingGameManager.MachDate.ply_id[num2 - 1]);
			player2.username.text = BowlingGameManager.MachDate.ply_Alias[num2 - 1];
			UpdateFriends();
			// The MachDate arrays are indexed by server slot. As slot 1 we take index 0 for
			// player1 and index 1 for player2; as slot 2 it is the reverse. A card type other than
			// the three listed leaves the panel colour unchanged.
			if (H2HManager.ourPlayerNumber == 1)
			{
				switch (BowlingGameManager.MachDate.player_card[0])
				{
				case ServiceType.None:
					player1.SetColor(CARD_TYPE.Basic);
					break;
				case ServiceType.CombinedGold:
					player1.SetColor(CARD_TYPE.Gold);
					break;
				case ServiceType.CombinedSilver:
					player1.SetColor(CARD_TYPE.Silver);
					break;
				}
				switch (BowlingGameManager.MachDate.player_card[1])
				{
				case ServiceType.None:
					player2.SetColor(CARD_TYPE.Basic);
					break;
				case ServiceType.CombinedGold:
					player2.SetColor(CARD_TYPE.Gold);
					break;
				case ServiceType.CombinedSilver:
					player2.SetColor(CARD_TYPE.Silver);
					break;
				}
				score1.text = BowlingGameManager.MachDate.playr_in_game_point[0].ToString();
				score2.text = BowlingGameManager.MachDate.playr_in_game_point[1].ToString();
				player2.lvl.text = BowlingGameManager.MachDate.player_level[1].ToString();
			}
			else
			{
				switch (BowlingGameManager.MachDate.player_card[1])
				{
				case ServiceType.None:
					player1.SetColor(CARD_TYPE.Basic);
					break;
				case ServiceType.CombinedGold:
					player1.SetColor(CARD_TYPE.Gold);
					break;
				case ServiceType.CombinedSilver:
					player1.SetColor(CARD_TYPE.Silver);
					break;
				}
				switch (BowlingGameManager.MachDate.player_card[0])
				{
				case ServiceType.None:
					player2.SetColor(CARD_TYPE.Basic);
					break;
				case ServiceType.CombinedGold:
					player2.SetColor(CARD_TYPE.Gold);
					break;
				case ServiceType.CombinedSilver:
					player2.SetColor(CARD_TYPE.Silver);
					break;
				}
				score1.text = BowlingGameManager.MachDate.playr_in_game_point[1].ToString();
				score2.text = BowlingGameManager.MachDate.playr_in_game_point[0].ToString();
				player2.lvl.text = BowlingGameManager.MachDate.player_level[0].ToString();
			}
			// Shows the replay button if the first game of our own session has replays. Number 1
			// reads session_pl1 and number 2 reads session_pl2.
			if ((base.floatingMenu.infoManager.session_pl1.getSessionGames()[0].hasReplays() && num == 1) || (base.floatingMenu.infoManager.session_pl2.getSessionGames()[0].hasReplays() && num == 2))
			{
				Replay.SetActive(true);
			}
			// Match stats are sent two seconds after the screen opens.
			InvokeExtension.BetterInvoke(this, SendStats, 2f);
			switch (H2HManager.gameResult)
			{
			case GameResult.WIN:
				winner1.gameObject.SetActive(true);
				winner2.gameObject.SetActive(false);
				if (ShowAnimation)
				{
					// On a win with a pending reward, the coin or chip animation starts two
					// seconds later as well.
					InvokeExtension.BetterInvoke(this, CoinsAnimation, 2f);
				}
				break;
			case GameResult.LOOSE:
				winner1.gameObject.SetActive(false);
				winner2.gameObject.SetActive(true);
				break;
			case GameResult.DRAW:
				winner1.gameObject.SetActive(false);
				winner2.gameObject.SetActive(false);
				break;
			}
			if (ShowAnimation)
			{
				stars.SetActive(true);
				// For example, an experience gain of 25 displays "+25" before the star animation
				// restarts from its first frame.
				starText.text = "+" + experienceCount;
				stars.GetComponent<Animator>().Play(0, 0, 0f);
			}
			// Cleared so that a later Init without a new experience update plays no animation.
			ShowAnimation = false;
			ClientAnalitics.Instance.ChallengePostmatch(ClientAnalitics.last_challenge_roomID.ToString());
		}

		/// <summary>
		/// Clears findroomID and logs the outcome as WIN, LOOSE or DRAW. Any other result sends an
		/// empty dictionary.
		/// </summary>
		public void SendStats()
		{
			BowlingGameManager.findroomID = 0;
			InfoManager.SendEvent(LOG_EVENTS.CC_POSTMATCH, string.Empty);
			Dictionary<TypeData, object> dictionary = new Dictionary<TypeData, object>();
			switch (H2HManager.gameResult)
			{
			case GameResult.WIN:
				dictionary.Add(TypeData.WIN, null);
				break;
			case GameResult.LOOSE:
				dictionary.Add(TypeData.LOOSE, null);
				break;
			case GameResult.DRAW:
				dictionary.Add(TypeData.DRAW, null);
				break;
			}
			InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dictionary);
		}

		/// <summary>
		/// Sends an add-or-approve friend request for the opponent, using the same index rule as
		/// UpdateFriends.
		/// </summary>
		public void Friend()
		{
			int num = 1;
			int num2 = 2;
			if (BowlingGameManager.MachDate != null && BowlingGameManager.MachDate.ply_id != null)
			{
				num = BowlingGameManager.getOurPlayerNumber();
				num2 = 2;
				if (num == 2)
				{
					num2 = 1;
				}
			}
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.POSTMATCH_ADDFRIEND, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_POSTMATCH, data);
			FriendsManager.AddToOrApproveFriends(BowlingGameManager.MachDate.ply_id[num2 - 1]);
		}

		private void BowlingGameManager_rematchStarted(REMATCH_STATE arg1, int arg2)
		{
			// An event about ourselves matters only when we lack money, which disables the button.
			// Opponent events set Player2Play (OPP_WANTS gives 1, REMATCH_FAILED gives 2) and
			// refresh the labels. Other states are ignored.
			if (arg2 == PlayerManager.PlayerIdentifier())
			{
				if (arg1 == REMATCH_STATE.REMATCH_NOMONEY)
				{
					_btnRematch.Interactable = false;
				}
			}
			else
			{
				switch (arg1)
				{
				case REMATCH_STATE.OPP_WANTS:
					Player2Play = 1;
					ShowBoobles();
					break;
				case REMATCH_STATE.REMATCH_FAILED:
					Player2Play = 2;
					ShowBoobles();
					break;
				}
			}
		}

		public void CoinsAnimation()
		{
			// Rooms with a CT_GAME prize play the coins animation; all other prize types play the
			// chips animation. ChipCoinsSwitcher uses the same test.
			if (Parser.RoomParser.room_date_dic[BowlingGameManager.roomID].r_prize_type != COST_TYPE.CT_GAME)
			{
				chips.SetActive(true);
				chips.GetComponent<Animator>().Play(0, 0, 0f);
			}
			else
			{
				coins.SetActive(true);
				coins.GetComponent<Animator>().Play(0, 0, 0f);
			}
		}

		public override void Refresh()
		{
		}

		private void PlayerReceiver_UpdateExperience(int obj)
		{
			// Only records the gain. The animation waits for the next Init.
			experienceCount = obj;
			ShowAnimation = true;
		}

		public void Show_Opp_Profile()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_POSTMATCH_PROFILE, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_POSTMATCH, data);
			int num = BowlingGameManager.getOurPlayerNumber();
			int num2 = 2;
			if (num == 2)
			{
				num2 = 1;
			}
			// HTHFriends reads the static pID, so it must be set before the window opens.
			HTHFriends.pID = BowlingGameManager.MachDate.ply_id[num2 - 1];
			base.floatingMenu.showWindow(typeof(HTHFriends));
		}

		public void ShowYourProfile()
		{
			HTHFriends.pID = PlayerManager.PlayerIdentifier();
			base.floatingMenu.showWindow(typeof(HTHFriends));
		}
	}
}
