/*
 * Window for challenging a friend: it shows the friend's avatar, name, level and subscription
 * colour, and a paged scroll of rooms with an oil pattern from which a room and a buy-in are
 * chosen. Init subscribes to player and service events before requesting that data, builds the
 * room list and opens the scroll on the saved room; Hide removes those subscriptions. The page is
 * kept 0-based in pageID and stored 1-based in the CHANGE_OIL setting and in the invite.
 */
using System.Collections.Generic;
using System.Linq;
using Managers;
using Models;
using Receiver;
using UISystem;
using UnityEngine.UI;
using UnityEngine;

namespace Bowling.GUI
{
    public class FriendsOil : FloatinMenuWnd, IScrollViewDelegate, IScrollViewDataSource
    {
        [Header("FriendsOil")]
        [SerializeField]
        private UIDynamicScrollView _oilScroll;
        [SerializeField]
        private HTHRoomData _visualData;
        [SerializeField]
        private Button _btnChallenge;
        [SerializeField]
        private FriendBuyInToggleGroup _buyInToggles;

        [SerializeField]
        private HTHPlayerPrefab _player;

        /// <summary>
        /// 0-based index of the centred room page; the room number saved and sent is this plus one.
        /// </summary>
        private int pageID;

        public mdl_Player_Data plData;
        public GameObject background;

        /// <summary>
        /// Static friend id read by Init and SendInvite, so it must be set before Init runs.
        /// </summary>
        public static int FriendID;

        List<mdl_Room_Date> _trainingRooms = new List<mdl_Room_Date>();

        public override void Refresh()
        {
        }

        public override void Init()
        {
            if (GameParams.allowedSettingChange(SettingType.SHOW_OIL_PATTERN))
	        {
		        var setting = GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN);
	        }

            // The default avatar shows until the friend's own image loads.
            _player.avatar.texture = _player.defaultAvatar;
	        _player.LoadAvatar(FriendID);
            
	        // Handlers are attached before the requests below so a response that arrives at once
	        // is not missed.
	        ItemManager.otherPlayerServicesResiver += ItemManager_otherPlayerServicesResiver;
	        PlayerReceiver.plyDateLoadSuccessfully += playerDataLoaded;

            PlayerManager.GetOtherPlayerData(FriendID);
	        ItemManager.getOtherPlayerServices(FriendID);

	        floatingMenu.dataObject.applySetting(SettingType.SHOW_OIL_PATTERN, 1);
			floatingMenu.TopMenuHolder.SwitchAllHolders(true);
			background.SetActive(true);

	        _player.SetColor((int)ColorTypes.White);

	        _trainingRooms.Clear();
	        // Only rooms with an oil pattern (r_oil above 0) become pages, ordered by room_order.
	        foreach (var record in Parser.RoomParser.room_date_dic)
	        {
		        if (record.Value.r_oil > 0)
		        {
			        _trainingRooms.Add(record.Value);
		        }
	        }
	        _trainingRooms = _trainingRooms.OrderBy(x => x.room_order).ToList();

			_btnChallenge.onClick.AddListener(SendInvite);
			_oilScroll.Setup(this, this);
            _oilScroll.SetPool(MultiSceneObjectHolder<ResourceSystemScrollPool>.InstanceForCurrentScene());
            _oilScroll.OnScrollStop += HandleScrollStop;
            _oilScroll.ResetScroll();
            // The saved setting is 1-based, so a stored 3 opens on scroll index 2.
            _oilScroll.ScrollToIndex(GameParams.GetSetting(SettingType.CHANGE_OIL) - 1, false);
        }

	    void Root_onPageChange(int page)
	    {
		    pageID = page;
		    floatingMenu.dataObject.applySetting(SettingType.CHANGE_OIL, page + 1);
	    }

	    private void HandleScrollStop()
	    {
		    pageID = _oilScroll.CurrentPageIndex;
		    floatingMenu.dataObject.applySetting(SettingType.CHANGE_OIL, pageID + 1);
	    }
        
        private void playerDataLoaded(mdl_Player_Data data)
	    {
		    plData = data;
		    _player.username.text = plData.p_Alias;
		    _player.lvl.text = plData.cur_level.ToString();
	    }

	    public override void Hide()
	    {
		    background.SetActive(false);
			floatingMenu.TopMenuHolder.SwitchAllHolders(false);
			PlayerReceiver.plyDateLoadSuccessfully -= playerDataLoaded;
		    _oilScroll.OnScrollStop -= HandleScrollStop;
		    _oilScroll.Clear();

		    _btnChallenge.onClick.RemoveListener(SendInvite);
		    ItemManager.otherPlayerServicesResiver -= ItemManager_otherPlayerServicesResiver;
	    }

	    void ItemManager_otherPlayerServicesResiver(Dictionary<OfferType, mdl_Services> services, int playerId)
	    {
		    mdl_Services serviceTypeCombinedPkg = null;

		    if (services.TryGetValue(OfferType.Subscription, out serviceTypeCombinedPkg))
		    {
			    mdl_Item_Service combinedGold = null;

			    // Silver is checked after gold, so a player holding both ends up silver.
			    if (serviceTypeCombinedPkg.service.TryGetValue(ServiceType.CombinedGold, out combinedGold))
			    {
				    _player.SetColor((int)ColorTypes.Gold);
			    }

			    if (serviceTypeCombinedPkg.service.TryGetValue(ServiceType.CombinedSilver, out combinedGold))
			    {
				    _player.SetColor((int)ColorTypes.Silver);
			    }
		    }
	    }

		public override void connectionStateChange()
	    {
		}

	    private void SendInvite()
	    {
			var dictionItem = new Dictionary<TypeData, object>();
	        dictionItem.Add(TypeData.FRIENDS_CHALLENGE, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dictionItem);
           
	        // Sends the friend id, the 1-based room of the current page and the selected buy-in,
	        // then closes the window.
	        FriendsManager.InviteFriendsToGame(FriendID, pageID + 1, _buyInToggles.GetSelectedBuyIn());
	        floatingMenu.back();
	    }
	    #region DATA SOURCE & DELEGATE

	    void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
	    {
	    }

	    void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
	    {
	    }

	    void IScrollViewDelegate.TableReloaded()
	    {
	    }

	    int IScrollViewDataSource.GetCellsCount()
	    {
		    return _trainingRooms.Count;
	    }

	    void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
	    {
		    var cellTable = cell as FriendRoomInfo;
		    // Text comes from the room record and visuals are looked up by the same room's r_id.
		    cellTable.Setup(_trainingRooms[index]);

			cellTable.SetupVisual(_visualData.GetRoomDataForKey(_trainingRooms[index].r_id));
	    }

	    string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
	    {
		    return null;
	    }

	    Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
	    {
		    return null;
	    }

	    #endregion

    }
}
