/*
 * Sequences the popups between the end of a match and the head-to-head post-game screen. Init
 * creates the result popup and sets flag, which lets Update run. The first pass creates the
 * challenge result popup if a last match rating exists. Later passes wait until the popup list is
 * empty, then open one window in priority order: post-game packs, then level-up packs or
 * PopupUnLock, then other unviewed packs, and otherwise HTHPostGame. A level-up event sets
 * gotlevel, and the branch that uses it clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Models;
using Receiver;
using UnityEngine;

namespace Bowling.GUI
{
	public class HTHPostGamePopups : FloatinMenuWnd
	{
		/// <summary>
		/// Gate for Update. It is set by Init and cleared by Hide.
		/// </summary>
		public bool flag;

		public bool gotlevel;

		public static bool showTOPUI = false;

		public FramesManager frameManager;

		/// <summary>
		/// Makes sure the challenge result popup is created at most once per Init.
		/// </summary>
		private bool _isMatchRatingClaimed;

		private mdl_Protocol_Rating_Table _challengeResult;

		public void OnEnable()
		{
			PlayerReceiver.updateLevel += PlayerReceiver_updateLevel;
		}

		public void OnDisable()
		{
			PlayerReceiver.updateLevel -= PlayerReceiver_updateLevel;
		}

		private void PlayerReceiver_updateLevel()
		{
			Logger.Global.LogError("gotlevelreciver");
			gotlevel = true;
		}

		public override void Refresh()
		{
		}

		public void Update()
		{
			if (!flag)
			{
				return;
			}
			if (!_isMatchRatingClaimed)
			{
				_challengeResult = ChallengeManager.LastMatchRating;
				if (_challengeResult != null)
				{
					mdl_Protocol_Challenge_Data challengeForId = ChallengeManager.GetChallengeForId(_challengeResult.challenge_id);
					// "Random" is used as the name when the challenge id matches no known
					// challenge.
					string challengeName = "Random";
					if (challengeForId != null)
					{
						challengeName = challengeForId.name;
					}
					Singleton<PopupController>.Instance.CreateChallengeMatchComplete(challengeName, _challengeResult);
				}
				_isMatchRatingClaimed = true;
			}
			else if (Singleton<PopupController>.Instance.PopupList.Count == 0)
			{
				if (EventManager.CheckPostGamePackElement())
				{
					if (gotlevel)
					{
						Logger.Global.LogError("gotlevel2 " + gotlevel);
						gotlevel = false;
						PackFloatingManager.showUnLock = true;
					}
					PackFloatingManager.onlyOnePack = new List<int>();
					// Unviewed packs. The post-game list comes first, then unviewed packs not
					// already in that list, so the second source adds no duplicate ids.
					List<mdl_Item> list = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where((mdl_Item x) => !(x as mdl_Item_Pack).viewed).ToList();
					PackFloatingManager.onlyOnePack.AddRange(EventManager.GetPostGamePackList());
					PackFloatingManager.onlyOnePack.AddRange((from x in list.Where((mdl_Item x) => !EventManager.GetPostGamePackList().Contains(x.item_id))
						select x.item_id).ToList());
					PackFloatingManager.isPostGame = true;
					base.floatingMenu.showWindow(typeof(PackFloatingManager));
				}
				else if (gotlevel)
				{
					// A level-up without post-game packs shows unviewed packs in unlock mode if
					// there are any. Otherwise it opens the unlock popup.
					Logger.Global.LogError("gotlevel3 " + gotlevel);
					gotlevel = false;
					List<mdl_Item> list2 = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where((mdl_Item x) => !(x as mdl_Item_Pack).viewed).ToList();
					if (list2.Count > 0)
					{
						PackFloatingManager.showUnLock = true;
						PackFloatingManager.showLikeAPopup = true;
						PackFloatingManager.onlyOnePack = new List<int>();
						PackFloatingManager.onlyOnePack.AddRange((from x in list2
							select x.item_id).ToList());
						PackFloatingManager.isPostGame = true;
						base.floatingMenu.showWindow(typeof(PackFloatingManager));
					}
					else
					{
						Logger.Global.LogError("unshowPacks" + list2.Count);
						base.floatingMenu.showWindow(typeof(PopupUnLock));
					}
				}
				else if (ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where((mdl_Item x) => !(x as mdl_Item_Pack).viewed).ToList().Count > 0)
				{
					// With no level-up, any unviewed packs are shown. Otherwise the flow ends at
					// the post-game screen.
					List<mdl_Item> list3 = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where((mdl_Item x) => !(x as mdl_Item_Pack).viewed).ToList();
					PackFloatingManager.onlyOnePack = new List<int>();
					PackFloatingManager.onlyOnePack.AddRange((from x in list3
						select x.item_id).ToList());
					PackFloatingManager.isPostGame = true;
					PackFloatingManager.showLikeAPopup = true;
					base.floatingMenu.showWindow(typeof(PackFloatingManager));
				}
				else
				{
					base.floatingMenu.showWindow(typeof(HTHPostGame));
				}
			}
		}

		public override void Init()
		{
			Singleton<PopupController>.Instance.CreateHTHResult();
			_isMatchRatingClaimed = false;
			base.floatingMenu.TopMenuHolder.SwitchAllHolders(false);
			flag = true;
		}

		public override void Hide()
		{
			flag = false;
			base.floatingMenu.TopMenuHolder.SwitchAllHolders(true);
		}

		public override void connectionStateChange()
		{
		}
	}
}
