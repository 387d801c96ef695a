/*
 * Lists the glove shop items the player does not own yet, one pooled slot per item, and routes
 * slot presses to buy popups. Init subscribes to the static events of ProshopGlovePrefab, logs the
 * opening, and runs initSlotsList, addSlotsToList and managePins in that order. Refresh runs the
 * same three steps through Renew. The pool in _displayList is created once, but initSlotsList
 * fetches and filters the item list again on every call, grows the pool when it is too short, and
 * binds and sorts it. Hide removes the handlers and disables the icons, so it should follow each
 * Init.
 */
using Models;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
namespace Bowling.GUI
{
	public class ProshopGlovesManager : FloatinMenuWnd
	{
		public ProshopGlovePrefab prefab;
		public List<ProshopGlovePrefab> listBalls;
		public VerticalLayoutGroup group;
		/// <summary>
		/// Slot pool: listBalls first, then any instantiated prefabs. It only grows, and surplus
		/// slots are deactivated rather than destroyed.
		/// </summary>
		private List<ProshopGlovePrefab> _displayList;
		public override void Refresh()
		{
			this.Renew();
		}
        public override void Init()
        {
            // Explicit Action wrappers compare equal to the ones built in Hide, because they share
            // the same target and method, so Hide removes exactly these subscriptions.
            ProshopGlovePrefab.Click += new Action<int, object>(ProshopBallPrefab_Click);
            ProshopGlovePrefab.LockClick += new Action<int, object>(ProshopBallPrefab_LockClick);
            Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
            data.Add(TypeData.PROSHOP_GLOVES_PREMIUM, null);
            InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, data);
            this.initSlotsList();
            this.addSlotsToList();
            this.managePins();
            FloatingNavigationManager.instance.SetupInfoButtonListener(delegate
            {
                Dictionary<TypeData, object> data2 = new Dictionary<TypeData, object>();
                data2.Add(TypeData.CC_PROSHOP_GLOVES_INFO, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data2);
                this.floatingMenu.showWindow(typeof(GlovesInformation));
            });
        }
        /// <summary>
        /// Same steps, in the same order, as the tail of Init. Item binding must happen before
        /// layout and filling, since both read each slot's active state.
        /// </summary>
        private void Renew()
        {
            this.initSlotsList();
            this.addSlotsToList();
            this.managePins();
        }
        private void ProshopBallPrefab_LockClick(int id, object item)
        {
            mdl_Shop_Item mdl_Shop_Item = (mdl_Shop_Item)item;
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }
        /// <summary>
        /// Runs after initSlotsList has activated and bound a slot for each unowned item. Slots
        /// left inactive are skipped, even if they still hold an item from an earlier call.
        /// </summary>
        private void managePins()
        {
            foreach (ProshopGlovePrefab current in this._displayList)
            {
                if (current.gameObject.activeSelf)
                {
                    mdl_Shop_Item_Gloves mdl_Shop_Item_Gloves = (mdl_Shop_Item_Gloves)current.itemObject;
                    current.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(mdl_Shop_Item_Gloves.itm_name);
                    current.discription.text = SpriteTextHelper.GetTextFromXMLByKey(mdl_Shop_Item_Gloves.itm_name + "_disc");
                    // A zero stat hides its label. Any other value is shown with a plus sign, so a
                    // speed of 2 appears as "+2".
                    if (mdl_Shop_Item_Gloves.strength == 0f)
                    {
                        current.power.gameObject.SetActive(false);
                    }
                    else
                    {
                        current.power.gameObject.SetActive(true);
                        current.power.text = "+" + mdl_Shop_Item_Gloves.strength;
                    }
                    if (mdl_Shop_Item_Gloves.speed == 0f)
                    {
                        current.unnoun.gameObject.SetActive(false);
                    }
                    else
                    {
                        current.unnoun.gameObject.SetActive(true);
                        current.unnoun.text = "+" + mdl_Shop_Item_Gloves.speed;
                    }
                    // Stops at the first linked DLC of type DLC_ICON, loads it into the icon and
                    // switches on the icon's parent.
                    foreach (int current2 in mdl_Shop_Item_Gloves.dlc_link)
                    {
                        mdl_DLS_Item mdl_DLS_Item = Managers.DLCManager.all_server_dlc[current2];
                        if (mdl_DLS_Item.dlc_type == DLC_TYPE.DLC_ICON)
                        {
                            current.icon.prepareImage(current2);
                            current.icon.transform.parent.gameObject.SetActive(true);
                            break;
                        }
                    }
                    UGUIHelper.managePriceBlock(current.chips, current.coins, current.price, mdl_Shop_Item_Gloves);
                    // For example, at player level 4 an item with minLevel 6 shows the lock
                    // button, with the LevelShort text, a space and 6.
                    if (Managers.PlayerManager.GetPlayerLevel() >= mdl_Shop_Item_Gloves.minLevel)
                    {
                        current.buyButton.gameObject.SetActive(true);
                        current.lockButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        current.buyButton.gameObject.SetActive(false);
                        current.lockButton.gameObject.SetActive(true);
                        current.lockButtonText.text = SpriteTextHelper.GetTextFromXMLByKey("LevelShort") + " " + mdl_Shop_Item_Gloves.minLevel.ToString();
                    }
                }
            }
        }
		/// <summary>
		/// Parents active slots to the group in pool order, then resets the scale and local
		/// position of every slot that reparenting may have carried over from world space.
		/// </summary>
		private void addSlotsToList()
		{
			foreach (ProshopGlovePrefab current in this._displayList)
			{
				if (current.gameObject.activeSelf)
				{
					if (current.transform.parent != this.group.transform)
					{
						current.transform.SetParent(this.group.transform);
					}
					current.transform.SetAsLastSibling();
				}
			}
			foreach (ProshopGlovePrefab current2 in this._displayList)
			{
				current2.transform.localScale = Vector3.one;
				current2.transform.localPosition = Vector3.zero;
			}
		}
		/// <summary>
		/// The pool is created only on the first call, but the item list below is rebuilt on every
		/// call, so Refresh picks up purchases made since the last call.
		/// </summary>
		public void initSlotsList()
		{
			if (this._displayList == null)
			{
				this._displayList = new List<ProshopGlovePrefab>();
				foreach (ProshopGlovePrefab current in this.listBalls)
				{
					this._displayList.Add(current);
				}
			}
			// Shop catalogue of gloves and the gloves the client already has. Matching is by
			// itm_id against item_id.
			List<mdl_Shop_Item> list = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES, true);
			List<mdl_Item> itemsOfType = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES);
			List<mdl_Shop_Item> list2 = new List<mdl_Shop_Item>();
			// Owned entries are collected first and removed afterwards, because removing from list
			// inside its own foreach would throw. With shop ids 10, 11 and 12 and owned id 11,
			// list ends as 10 and 12.
			foreach (mdl_Shop_Item shop_item in list)
			{
				foreach (mdl_Item owned_item in itemsOfType)
				{
					if (owned_item.item_id == shop_item.itm_id)
					{
						list2.Add(shop_item);
						break;
					}
				}
			}
			foreach (mdl_Shop_Item item in list2)
			{
				list.Remove(item);
			}
			// Instantiates until there is a slot for each item: 3 items and 2 pooled slots add
			// one. The new slot is placed under the group later, in addSlotsToList.
			while (list.Count > this._displayList.Count)
			{
				ProshopGlovePrefab proshopGlovePrefab = UnityEngine.Object.Instantiate<ProshopGlovePrefab>(this.prefab);
				this._displayList.Add(proshopGlovePrefab);
			}
			// Deactivates the surplus from the end of the pool: with 5 slots and 3 items, i = 0
			// and 1 turn off indices 4 and 3.
			for (int i = 0; i < this._displayList.Count - list.Count; i++)
			{
				this._displayList[this._displayList.Count - 1 - i].gameObject.SetActive(false);
			}
			// Binds the first list.Count slots in catalogue order and activates them. Their
			// on-screen order comes from the sort that follows.
			for (int j = 0; j < list.Count; j++)
			{
				this._displayList[j].gameObject.SetActive(true);
				this._displayList[j].id = list[j].itm_id;
				this._displayList[j].itemObject = list[j];
			}
			this._displayList.Sort(new ProshopGlovesManager.XCompare());
		}
		private void ProshopBallPrefab_Click(int id, object item)
		{
			Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
		}
		public override void Hide()
		{
			ProshopGlovePrefab.Click -= new Action<int, object>(ProshopBallPrefab_Click);
			ProshopGlovePrefab.LockClick -= new Action<int, object>(ProshopBallPrefab_LockClick);
			this.unloadDLC();
		}
		private void unloadDLC()
		{
			if (this._displayList != null)
			{
				foreach (ProshopGlovePrefab current in this._displayList)
				{
					current.icon.disable();
				}
			}
		}
		public override void connectionStateChange()
		{
		}
		/// <summary>
		/// Orders by minLevel, then cost_count_g, then cost_count_g1, then itm_id, each ascending.
		/// Every difference is negated from y minus x, which gives x minus y.
		/// </summary>
		private class XCompare : IComparer<ProshopGlovePrefab>
		{
			public int Compare(ProshopGlovePrefab x1, ProshopGlovePrefab y1)
			{
				mdl_Shop_Item x = (mdl_Shop_Item)x1.itemObject;
				mdl_Shop_Item y = (mdl_Shop_Item)y1.itemObject;
				// Slots whose itemObject is null sort before bound slots, and two null slots count
				// as equal.
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					return -1;
				}
				if (y == null)
				{
					return 1;
				}
				// minLevel 3 against 5 returns -(5 - 3) = -2, so the level 3 item comes first.
				// Cost is compared only when the levels tie.
				if (y.minLevel != x.minLevel)
				{
					return -(y.minLevel - x.minLevel);
				}
				if (y.cost_count_g != x.cost_count_g)
				{
					return (int)(-(y.cost_count_g - x.cost_count_g));
				}
				if (y.cost_count_g1 != x.cost_count_g1)
				{
					return (int)(-(y.cost_count_g1 - x.cost_count_g1));
				}
				// Final tie-break on itm_id, so items that match on level and both costs still get
				// a fixed order.
				return -(y.itm_id - x.itm_id);
			}
		}
	}
}
