/*
 * Shows the player's owned balls in a recycled scroll list and lets a ball be dragged into or out
 * of a drop slot that holds the equipped balls. The drop slot's capacity comes from the number of
 * unlocked rackspot slots. Init subscribes to the static DragHandeler events, builds and sorts the
 * ball list, fills the drop slot with balls already equipped, prices the locked slots and sets up
 * the scroll. Hide removes those event handlers and clears the views. A finished drag equips or
 * unequips the ball through ItemManager, sets its isEquip flag, re-sorts the list and reloads the
 * scroll, while a click on the buyable locked slot opens a purchase popup for the matching
 * rackspot shop item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Models;
using UISystem;
using Common;

namespace Bowling.GUI
{
	public class ArsenalBallManager : FloatinMenuWnd, IScrollViewDelegate, IScrollViewDataSource
	{
		[SerializeField]
		private UIDynamicScrollView _ballsScroll;
		/// <summary>
		/// Owned balls behind the scroll cells; entry i is drawn in cell i, so the list must be
		/// re-sorted before any reload.
		/// </summary>
		private List<mdl_Item_Ball> _ballsData;

		[SerializeField]
		private GameObject _backGround;

		/// <summary>
		/// Rackspot shop items sorted by descending rackSpotsCount, so entry i is the price shown
		/// on locked slot i and the item bought from it.
		/// </summary>
		private List<mdl_Shop_Item_RackSpot> _rackspotSlots = new List<mdl_Shop_Item_RackSpot>();

		[SerializeField]
		private DropSlot _returner;
		[SerializeField]
		private GameObject _objEquipedBall;

		[SerializeField]
		private LockedBallContainer _lockedContainer;

		public ArsenalBallManager ()
		{
		}

		public override void Init ()
		{
			_backGround.SetActive (true);

			// The drop slot asks this delegate before it accepts a dragged ball, which lets the
			// strength check refuse the drop.
			_returner.AllowPlaceDelegate = CheckDropAllowence;

			// These are static events, so they hold this window until Hide removes the handlers.
			DragHandeler.ClickItem += HandleDragHandlerClick;
			DragHandeler.EndDrag += HandleDragHandlerEndDrag;

			InitScrollData ();

			// This first pass runs before the slots have prices, so the next buyable slot can only
			// be marked Unavailable; the second call after SetupLockedSlots sets its state again
			// with prices in place.
			UpdateRackspot ();

			SetupReturner ();

			SetupLockedSlots ();

			UpdateRackspot ();

			_ballsScroll.Setup (this, this);
			_ballsScroll.SetPool (MultiSceneObjectHolder<ResourceSystemScrollPool>.InstanceForCurrentScene ());
			_ballsScroll.ResetScroll ();

			FloatingNavigationManager.instance.SetupInfoButtonListener (ShowBallInformationWindow);
		}

		public override void Refresh ()
		{
			UpdateRackspot ();
		}

		public override void connectionStateChange ()
		{

		}

		public override void Hide ()
		{
			DragHandeler.ClickItem -= HandleDragHandlerClick;
			DragHandeler.EndDrag -= HandleDragHandlerEndDrag;

			_backGround.SetActive (false);
			_returner.Clean (false);
			_rackspotSlots.Clear ();

			_lockedContainer.OnSlotClicked -= HandleLockedSlotClicked;
			_lockedContainer.ClearContainer ();

			_ballsScroll.Clear ();
		}

		private void ShowBallInformationWindow ()
		{
			Dictionary<TypeData, object> fields = new Dictionary<TypeData, object> ();
			fields.Add (TypeData.CC_PROSHOP_BALLS_INFO, null);
			InfoManager.SendEvent (LOG_EVENTS.CC_PROSHOP, fields);

			floatingMenu.showWindow (typeof(BallInformation));
		}

		private void HandleDragHandlerClick (object item)
		{
			Dictionary<TypeData, object> fields = new Dictionary<TypeData, object> ();
			fields.Add (TypeData.CC_PROSHOP_BALLS_ARSENAL_BALLINFO, null);
			InfoManager.SendEvent (LOG_EVENTS.CC_PROSHOP, fields);

			mdl_Item_Ball baseBall = (mdl_Item_Ball)item;
			// The information window reads this static field, so it is set before the window is
			// shown.
			CurrentBaLLInformationArsenal.infoItem = baseBall;
			floatingMenu.showWindow (typeof(CurrentBaLLInformationArsenal));
		}

		private void HandleLockedSlotClicked ()
		{
			// ChangeState makes only the Available slot's button interactable, so this index is
			// the clicked slot and also picks its price entry.
			int availableSlotIndex = _lockedContainer.GetAvailableSlotIndex ();
			mdl_Shop_Item_RackSpot rackspotToUnlock = _rackspotSlots [availableSlotIndex];
			Singleton<PopupController>.Instance.CreateBuyPopup (rackspotToUnlock);
		}

		private void UpdateRackspot ()
		{
			int allowedSlotCount = ClientItemManager.GetAvailableRackspotSlotCount ();
			// Out of 10 slots: with 3 unlocked rackspots, 7 are locked and the drop slot takes 3
			// balls.
			_lockedContainer.ChangeSlotCount (10 - allowedSlotCount);

			_returner.count = allowedSlotCount;
		}

		private bool CheckDropAllowence (DragHandeler slot)
		{
			mdl_Item_Ball ownedBall = (mdl_Item_Ball)slot.infoObject;
			// The required power comes from the COMPETE/MODE1 shop entry for the ball; the drop is
			// refused with a popup when the player's current strength is below it.
			mdl_Shop_Item_Ball shopBall = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById (ownedBall.item_id, GameModes.COMPETE, GameSubMode.MODE1);

			if(Managers.PlayerManager.getCurrentStrength () >= shopBall.power)
			{
				return true;
			}

			Singleton<PopupController>.Instance.CreateNoStrengthArsenal (shopBall);

			return false;
		}

		void HandleDragHandlerEndDrag (GameObject arg1, object info, bool state)
		{
			mdl_Item_Ball itemObject = (mdl_Item_Ball)info;
			if (state) {
				ItemManager.EquipItem (itemObject.base_ide);
			} else {
				ItemManager.PullOffItem (itemObject.base_ide);
			}

			// change main data
			for (int i = 0, max = _ballsData.Count; i < max; i++) {
				// Comparison is by reference, so only the very object carried by the drag is
				// updated.
				if (_ballsData [i] == itemObject) {
					_ballsData [i].isEquip = state;
				}
			}

			// sort data
			_ballsData.Sort (BallComparer);

			// reload table
			_ballsScroll.ReloadData ();
		}

		void SetupReturner ()
		{
			_returner.Clean (false);
			// Owned balls
			for (int i = 0, max = _ballsData.Count; i < max; i++) {
				if (_ballsData [i].isEquip) {
					// Get new slot from pool and assign icon
					_objEquipedBall.GetComponent<DragHandeler> ().infoObject = _ballsData [i];
					_objEquipedBall.gameObject.SetActive (true);
					GameObject newObj = _returner.Add (_objEquipedBall, true, true);
					// Add can return null, and then no icon is loaded for that ball.
					if (newObj != null) {
						mdl_Shop_Item_Ball currentItem = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById (_ballsData [i].item_id, GameModes.COMPETE, GameSubMode.MODE1);
						// LOAD ICON
						List<int> dlcLinks = currentItem.dlc_link;
						mdl_DLS_Item dls = null;
						// Looks for the first DLC link of type DLC_ICON to use as the slot's
						// picture.
						for (int k = 0, maxL = dlcLinks.Count; k < maxL; k++) {
							dls = Managers.DLCManager.all_server_dlc [dlcLinks [k]];
							if (dls.dlc_type == DLC_TYPE.DLC_ICON) {
								break;
							}
						}
						newObj.GetComponent<LoadDLCIconuGUI> ().prepareImage (dls.dlc_id);
						newObj.GetComponent<DragHandeler> ().infoObject = _ballsData [i];
					}
					_objEquipedBall.gameObject.SetActive (false);
				}
			}
		}
		
		private void SetupLockedSlots ()
		{
			List<mdl_Shop_Item> slotItems = Managers.ConfigManager.getShopItemsOfType (SHOP_ITEM_TYPE.SIT_RACKSPOT, true);

			_rackspotSlots.Clear ();
			for (int i = 0, max = slotItems.Count; i < max; i++) {
				_rackspotSlots.Add ((mdl_Shop_Item_RackSpot)slotItems [i]);
			}

			// Descending order puts the largest rackSpotsCount on locked slot 0.
			_rackspotSlots = _rackspotSlots.OrderByDescending (s => s.rackSpotsCount).ToList ();

			// Added once per Init and removed in Hide, so repeated open/close cycles do not stack
			// handlers.
			_lockedContainer.OnSlotClicked += HandleLockedSlotClicked;
			_lockedContainer.InitContainer ();
			_lockedContainer.SetUnlockPrice (_rackspotSlots);
		}

		void InitScrollData ()
		{
			List<mdl_Item> itemsOfType = ClientItemManager.getItemsOfType (SHOP_ITEM_TYPE.SIT_BALL);

			// The list is reused across openings; Clear drops the balls of an earlier Init.
			if (_ballsData == null) {
				_ballsData = new List<mdl_Item_Ball> ();
			}
			_ballsData.Clear ();
			for (int i = 0, max = itemsOfType.Count; i < max; i++) {
				_ballsData.Add ((mdl_Item_Ball)itemsOfType [i]);
			}
			// sort data
			_ballsData.Sort (BallComparer);
		}

		/// <summary>
		/// Puts unequipped balls before equipped ones. Equipped balls go by ascending base_ide,
		/// unequipped ones by ascending minLevel, then chip cost, then coin cost, then itm_id.
		/// Example: minLevel 3 against 5 gives 3 - 5 = -2, so the level-3 ball comes first. A null
		/// ball sorts after any other.
		/// </summary>
		int BallComparer (mdl_Item_Ball b1, mdl_Item_Ball b2)
		{
			if (b1 == null) {
				return int.MaxValue;
			}
			if (b2 == null) {
				return int.MinValue;
			}
			// check first and second by isEquip flag
			if (b1 != null && b2 != null) {
				if (b1.isEquip && b2.isEquip) {
					// equip - by id
					return -(b2.base_ide - b1.base_ide);
				} else if (b1.isEquip) {
					return int.MaxValue;
				} else if (b2.isEquip) {
					return int.MinValue;
				} else {
					// not equip - by level, cost, id
					mdl_Shop_Item_Ball info1 = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById (b1.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					mdl_Shop_Item_Ball info2 = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById (b2.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					if (info1.minLevel != info2.minLevel) {
						// min level
						return -(info2.minLevel - info1.minLevel);
					} else if (info2.cost_count_g != info1.cost_count_g) {
						// chips
						return (int)(-(info2.cost_count_g - info1.cost_count_g));
					} else if (info2.cost_count_g1 != info1.cost_count_g1) {
						// coins
						return (int)(-(info2.cost_count_g1 - info1.cost_count_g1));
					} else {
						// item id
						return -(info2.itm_id - info1.itm_id);
					}
				}
			}
			return -1;
		}

		#region IScrollViewDelegate implementation

		void IScrollViewDelegate.CellWillDraw (UIScrollViewCell cell)
		{
		}

		void IScrollViewDelegate.CellWillHide (UIScrollViewCell cell)
		{
		}

		void IScrollViewDelegate.TableReloaded ()
		{
			
		}

		#endregion

		#region IScrollViewDataSource implementation

		int IScrollViewDataSource.GetCellsCount ()
		{
			return _ballsData.Count;
		}

		void IScrollViewDataSource.UpdateCellAtIndex (UIScrollViewCell cell, int index)
		{
			BallCell currentCell = cell as BallCell;
			mdl_Item_Ball currentBall = _ballsData [index];
			// The cell's Id is its list position, which changes after each re-sort.
			currentCell.Id = index;
			currentCell.SetupInventoryBall (currentBall);
		}

		string IScrollViewDataSource.GetCellTypeKeyForIndex (int index)
		{
			return null;
		}

		Vector2? IScrollViewDataSource.GetCellSizeForIndex (UIScrollViewCell cell, int index, Vector2 parentSize)
		{
			return null;
		}

		#endregion

	}
}
