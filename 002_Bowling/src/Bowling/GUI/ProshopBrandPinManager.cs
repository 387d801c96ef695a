/*
 * Fills a grid of pin shop slots and routes their button presses to buy popups. Init subscribes to
 * the static click events of ProshopPinPrefab, logs the proshop opening, and then runs
 * initSlotsList, addSlotsToList and managePins in that order before it hooks the info button.
 * Refresh repeats only those three steps. _displayList is the slot pool they share: initSlotsList
 * builds and sorts it, addSlotsToList lays out its active slots, and managePins fills their text,
 * icon, price and buttons. Each Init should be paired with a Hide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using UnityEngine.UI;
using Common;

namespace Bowling.GUI
{
    public class ProshopBrandPinManager : FloatinMenuWnd
    {
        public GridLayoutGroup group;
        public ProshopPinPrefab prefab;
        public List<ProshopPinPrefab> listBalls;
        /// <summary>
        /// Slot pool: the scene-placed listBalls first, followed by any copies of prefab. It stays
        /// null until initSlotsList first runs, and addSlotsToList and managePins expect it to be
        /// built already.
        /// </summary>
        List<ProshopPinPrefab> _displayList;

        public override void Refresh()
        {
            initSlotsList();
            addSlotsToList();
            managePins();
        }

        public override void Init()
        {
            // The events are static, so these handlers receive presses from every pin slot until
            // Hide removes them. A second Init without a Hide in between adds each handler again,
            // and one press would then open two popups.
            ProshopPinPrefab.Click += ProshopBallPrefab_Click;
            ProshopPinPrefab.LockClick += ProshopBallPrefab_LockClick;
            
            Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
            data.Add(TypeData.PROSHOP_PINS_PREMIUM, null);
            InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, data);

            initSlotsList();
            addSlotsToList();
            managePins();

            FloatingNavigationManager.instance.SetupInfoButtonListener(() =>
            {
                Dictionary<TypeData, object> data1 = new Dictionary<TypeData, object>();
                data1.Add(TypeData.CC_PROSHOP_PINS_INFO, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data1);
                floatingMenu.showWindow(typeof(PinsInformation));
            });
        }

        void ProshopBallPrefab_LockClick(int id, object item)
        {
            mdl_Shop_Item _item = (mdl_Shop_Item)item;
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }

        /// <summary>
        /// Fills only active slots, because only those are bound to an item. Each itemObject is
        /// cast to mdl_Shop_Item_Pins, so an item of another model type here throws
        /// InvalidCastException.
        /// </summary>
        void managePins()
        {
            foreach(ProshopPinPrefab element in _displayList)
            {
                if(element.gameObject.activeSelf)
                {
                    mdl_Shop_Item_Pins item = (mdl_Shop_Item_Pins)element.itemObject; 
                    element.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(item.itm_name);
                    element.discription.text = SpriteTextHelper.GetTextFromXMLByKey(item.itm_name + "_disc");

                    // Shows the icon of the first linked DLC whose type is DLC_ICON and stops at
                    // it. If no link matches, the icon's parent keeps whatever active state it
                    // already had.
                    foreach (int dlcLink in item.dlc_link)
                    {
                        mdl_DLS_Item dlc = Managers.DLCManager.all_server_dlc[dlcLink];

                        if (dlc.dlc_type == DLC_TYPE.DLC_ICON)
                        {
                            element.icon.prepareImage(dlcLink);
                            element.icon.transform.parent.gameObject.SetActive(true);
                            break;
                        }
                    }

 
                    UGUIHelper.managePriceBlock(element.chips, element.coins, element.price, item);
                    // Level gate: at player level 5, an item with minLevel 5 gets the buy button.
                    // An item with minLevel 7 gets the lock button, labelled with the LevelShort
                    // text, a space and 7.
                    if (Managers.PlayerManager.GetPlayerLevel() >= item.minLevel)
                    {
                        element.buyButton.gameObject.SetActive(true);
                        element.lockButton.gameObject.SetActive(false);
     
                    }
                    else
                    {
                        element.buyButton.gameObject.SetActive(false);
                        element.lockButton.gameObject.SetActive(true);
                        element.lockButtonText.text = SpriteTextHelper.GetTextFromXMLByKey("LevelShort") + " " + item.minLevel.ToString();

                    }
                }
            }
        }

        /// <summary>
        /// Reparents the active slots under the grid and moves each to the last sibling in list
        /// order. The sibling order, and so the grid order, then follows the sorted _displayList.
        /// </summary>
        void addSlotsToList()
        {
            foreach(ProshopPinPrefab element in _displayList)
            {
                if(element.gameObject.activeSelf)
                {
                    if (element.transform.parent != group.transform)
                    {
                        element.transform.SetParent(group.transform);
                    }
                    element.transform.SetAsLastSibling();
                }
            }
            // SetParent keeps world placement by default, so local scale and position can be off
            // after reparenting. Resetting them on every slot lets the layout group place each one
            // at unit size.
            foreach(ProshopPinPrefab element in _displayList)
            {
                element.transform.localScale = Vector3.one;
                element.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Does its work only on the first call, while _displayList is null. Later Refresh calls
        /// reuse the pool and its order unchanged.
        /// </summary>
        public void initSlotsList()
        {
            if (_displayList == null)
            {
                _displayList = new List<ProshopPinPrefab>();
                foreach (ProshopPinPrefab slot in listBalls)
                {
                    _displayList.Add(slot);
                }
  
                List<mdl_Shop_Item> items = new List<mdl_Shop_Item>();
                while (items.Count > _displayList.Count)
                {
                    ProshopPinPrefab newPrefab = GameObject.Instantiate(prefab);
                    newPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
                    _displayList.Add(newPrefab);
                }
                for (int i = 0; i < _displayList.Count - items.Count; i++)
                {
                    _displayList[_displayList.Count - 1 - i].gameObject.SetActive(false);
                }

                for (int i = 0; i < items.Count; i++)
                {
                    _displayList[i].gameObject.SetActive(true);
                    _displayList[i].id = items[i].itm_id;
                    _displayList[i].itemObject = items[i];
                }
 
                _displayList.Sort(new XCompare());
            }
        }

        void ProshopBallPrefab_Click(int id, object item)
        {
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }

        /// <summary>
        /// Undoes Init: removing the same methods detaches the static handlers, and unloadDLC
        /// disables the icon of every pooled slot, active or not.
        /// </summary>
        public override void Hide()
        {

            ProshopPinPrefab.Click -= ProshopBallPrefab_Click;
            ProshopPinPrefab.LockClick -= ProshopBallPrefab_LockClick;
            unloadDLC();
        }

        void unloadDLC()
        {
            if (_displayList != null)
			{
                foreach (ProshopPinPrefab element in _displayList)
				{
                    element.icon.disable();
				}
			}

        }
        
        public override void connectionStateChange()
        {
        }
        
        class XCompare : IComparer<ProshopPinPrefab>
        {
            public int Compare(ProshopPinPrefab x1, ProshopPinPrefab y1)
            {
                var x = (mdl_Shop_Item)x1.itemObject;
                var y = (mdl_Shop_Item)y1.itemObject;

                if (x == null || y == null)
                    return -1;

                // Ascending by cost_count_g: x at 100 and y at 250 give -(250 - 100) = -150, so x
                // sorts first. The difference is cast to int before it is returned.
                return (int)-(y.cost_count_g - x.cost_count_g);

            }
        }
    }
}
