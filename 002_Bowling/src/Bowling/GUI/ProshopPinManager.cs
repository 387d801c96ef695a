/*
 * Shows the pin sets the player can buy and does not own, as a grid of ProshopPinPrefab rows.
 * initSlotsList picks the items and assigns them to a reusable row pool, addSlotsToList puts the
 * active rows into the grid in sorted order, and managePins fills their text, icons, prices and
 * buttons. Init and Renew run these three steps in that order. Init subscribes to the rows' static
 * Click and LockClick events and Hide unsubscribes, so each Init needs a matching Hide or the
 * handlers stack up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Bowling.GUI
{
    using Models;
    using Managers;

    public class ProshopPinManager : FloatinMenuWnd
    {
        #region VARIABLES

        public GridLayoutGroup group;
        public ProshopPinPrefab prefab;
        /// <summary>
        /// Rows placed in the scene; they seed the pool the first time.
        /// </summary>
        public List<ProshopPinPrefab> listBalls;

        /// <summary>
        /// Row pool of the scene rows plus any instantiated ones; it grows as needed and is kept
        /// between refreshes.
        /// </summary>
        private List<ProshopPinPrefab> _displayList = null;
        #endregion

        #region overrides

        public override void Refresh()
        {
            Renew();
        }

        public override void Init()
        {
            // Static events, so one subscription covers every row.
            ProshopPinPrefab.Click += ProshopBallPrefab_Click;
            ProshopPinPrefab.LockClick += ProshopBallPrefab_LockClick;

            var analyticData = new Dictionary<TypeData, object>
            {
                { TypeData.PROSHOP_PINS_STANDART, null }
            };
            InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, analyticData);

            initSlotsList();
            addSlotsToList();
            managePins();

            FloatingNavigationManager.instance.SetupInfoButtonListener(() =>
            {
                var analytic = new Dictionary<TypeData, object>
                {
                    { TypeData.CC_PROSHOP_PINS_INFO, null }
                };
                InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, analytic);
                floatingMenu.showWindow(typeof(PinsInformation));
            });
        }

        private void Renew()
        {
            initSlotsList();
            addSlotsToList();
            managePins();
        }

        /// <summary>
        /// The lock button leads to the same buy popup as the buy button.
        /// </summary>
        private void ProshopBallPrefab_LockClick(int id, object item)
        {
            mdl_Shop_Item ci = (mdl_Shop_Item)item;
           
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }

        #endregion

        #region PINS

        /// <summary>
        /// Fills only active rows; each must already hold an mdl_Shop_Item_Pins in itemObject from
        /// initSlotsList.
        /// </summary>
        private void managePins()
        {
            foreach (ProshopPinPrefab obj in _displayList)
            {
                if (obj.gameObject.activeSelf)
                {
                    mdl_Shop_Item_Pins currItemA = (mdl_Shop_Item_Pins)obj.itemObject;
                    obj.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(currItemA.itm_name);
                    // The description text key is the name key with "_disc" appended.
                    obj.discription.text = SpriteTextHelper.GetTextFromXMLByKey(currItemA.itm_name + "_disc");

                    // Only the first DLC_ICON link loads an icon and shows the icon's parent; with
                    // none, the parent is not activated here.
                    foreach (var dlc in currItemA.dlc_link)
                    {
                        mdl_DLS_Item dlsItem = Managers.DLCManager.all_server_dlc[dlc];

                        if (dlsItem.dlc_type == DLC_TYPE.DLC_ICON)
                        {
                            obj.icon.prepareImage(dlc);
                            obj.icon.transform.parent.gameObject.SetActive(true);
                            break;
                        }
                    }

                    UGUIHelper.managePriceBlock(obj.chips, obj.coins, obj.price, currItemA);

                    // No tutorial exception: buy shows only at or above minLevel; otherwise the
                    // lock button shows the level.
                    if (PlayerManager.GetPlayerLevel() >= currItemA.minLevel)
                    {
                        obj.buyButton.gameObject.SetActive(true);
                        obj.lockButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        obj.buyButton.gameObject.SetActive(false);
                        obj.lockButton.gameObject.SetActive(true);
                        obj.lockButtonText.text = SpriteTextHelper.GetTextFromXMLByKey("LevelShort") + " " + currItemA.minLevel.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Each active row is moved under the grid and sent to the end in list order, so the grid
        /// shows rows in the sorted order.
        /// </summary>
        private void addSlotsToList()
        {
            foreach (ProshopPinPrefab o in _displayList)
            {
                if (o.gameObject.activeSelf)
                {
                    if (o.transform.parent != group.transform)
                    {
                        o.transform.SetParent(group.transform);
                    }

                    o.transform.SetAsLastSibling();
                }
            }

            // Scale and position are reset for all rows, since instantiated rows start outside the
            // grid.
            foreach (ProshopPinPrefab o in _displayList)
            {
                o.transform.localScale = Vector3.one;
                o.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Picks the shop pins not owned (owned means some item_id equals its itm_id), grows the
        /// pool to fit, hides the surplus, fills the first rows and sorts the pool.
        /// </summary>
        public void initSlotsList()
        {
            // The pool is seeded from listBalls only once.
            if (_displayList == null)
            {
                _displayList = new List<ProshopPinPrefab>();
                foreach (ProshopPinPrefab o in listBalls)
                {
                    _displayList.Add(o);
                }
            }
            List<mdl_Shop_Item> listShopItems = ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PINS, true);
            List<mdl_Item> listItems = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PINS);
            List<mdl_Shop_Item> toRemove = new List<mdl_Shop_Item>();
            foreach (mdl_Shop_Item shopItem in listShopItems)
            {
                foreach (mdl_Item item in listItems)
                {
                    if (item.item_id == shopItem.itm_id)
                    {
                        toRemove.Add(shopItem);
                        break;
                    }
                }
            }
            foreach (mdl_Shop_Item shopItem in toRemove)
            {
                listShopItems.Remove(shopItem);
            }

            // The pool grows with new rows from prefab until there is one per item.
            while (listShopItems.Count > _displayList.Count)
            {
                ProshopPinPrefab newItem = UnityEngine.Object.Instantiate<ProshopPinPrefab>(prefab);
                _displayList.Add(newItem);
            }
            // Surplus rows are hidden from the tail: with 8 rows and 5 items, indexes 7, 6 and 5
            // are deactivated.
            for (int i = 0; i < _displayList.Count - listShopItems.Count; i++)
            {
                _displayList[_displayList.Count - 1 - i].gameObject.SetActive(false);
            }

            for (int i = 0; i < listShopItems.Count; i++)
            {
                _displayList[i].gameObject.SetActive(true);
                _displayList[i].id = listShopItems[i].itm_id;
                _displayList[i].itemObject = listShopItems[i];
            }

            // Sorting covers the whole pool, hidden rows too, comparing rows by their itemObject.
            _displayList.Sort(new XCompare());
        }
        #endregion

        #region hangle events

        private void ProshopBallPrefab_Click(int id, object item)
        {
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }

        public override void Hide()
        {
            ProshopPinPrefab.Click -= ProshopBallPrefab_Click;
            ProshopPinPrefab.LockClick -= ProshopBallPrefab_LockClick;
            // Stops the icons of every pooled row.
            unloadDLC();
        }

        private void unloadDLC()
        {
            if (_displayList != null)
            {
                foreach (ProshopPinPrefab obj in _displayList)
                {
                    obj.icon.disable();
                }
            }
        }
        #endregion

        public override void connectionStateChange()
        {
        }

        /// <summary>
        /// Same ordering as the ball list: null items first, then ascending minLevel, cost_count_g,
        /// cost_count_g1 and itm_id.
        /// </summary>
        private class XCompare : IComparer<ProshopPinPrefab>
        {
            public int Compare(ProshopPinPrefab x1, ProshopPinPrefab y1)
            {
                mdl_Shop_Item x = (mdl_Shop_Item)x1.itemObject;
                mdl_Shop_Item y = (mdl_Shop_Item)y1.itemObject;

                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                }

                if (y.minLevel != x.minLevel)
                {
                    return -(y.minLevel - x.minLevel);
                }
                else if (y.cost_count_g != x.cost_count_g)
                {
                    return (int)(-(y.cost_count_g - x.cost_count_g));
                }
                else if (y.cost_count_g1 != x.cost_count_g1)
                {
                    return (int)(-(y.cost_count_g1 - x.cost_count_g1));
                }
                else return -(y.itm_id - x.itm_id);
            }
        }
    }
}
