/*
 * Fills a vertical list of glove shop slots and routes their button presses to buy popups. Init
 * subscribes to the static events of ProshopGlovePrefab, logs the opening, and runs initSlotsList,
 * addSlotsToList and managePins in that order before it hooks the info button. Refresh repeats
 * only those three steps over the same pool. _displayList is shared state: initSlotsList builds
 * and sorts it once, addSlotsToList orders its active slots under the group, and managePins writes
 * each slot's stats, icon, price and buttons. Each Init should be paired with a Hide.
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
    public class ProshopGlovesBrandManager : FloatinMenuWnd
    {
        public ProshopGlovePrefab prefab;
        public List<ProshopGlovePrefab> listBalls;
        public VerticalLayoutGroup group;
        /// <summary>
        /// Slot pool made of listBalls followed by instantiated copies of prefab. It is null until
        /// the first initSlotsList, and the layout and fill steps expect it to be set.
        /// </summary>
        List<ProshopGlovePrefab> _displayList;

        public override void Refresh()
        {
            initSlotsList();
            addSlotsToList();
            managePins();
        }

        public override void Init()
        {
            // Static events reach this window from every glove slot. Hide removes the same
            // methods, so Init and Hide need to alternate, or each press opens more than one
            // popup.
            ProshopGlovePrefab.Click += ProshopBallPrefab_Click;
            ProshopGlovePrefab.LockClick += ProshopBallPrefab_LockClick;

            Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
            // Logs the opening with PROSHOP_GLOVES_PREMIUM mapped to 1, where the pin window
            // passes null.
            data.Add(TypeData.PROSHOP_GLOVES_PREMIUM, 1);
            InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, data);

            initSlotsList();
            addSlotsToList();
            managePins();

            // The info button first logs CC_PROSHOP_GLOVES_INFO and then opens GlovesInformation
            // through the floating menu.
            FloatingNavigationManager.instance.SetupInfoButtonListener(() =>
            {
                Dictionary<TypeData, object> data1 = new Dictionary<TypeData, object>();
                data1.Add(TypeData.CC_PROSHOP_GLOVES_INFO, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data1);
                floatingMenu.showWindow(typeof(GlovesInformation));
            });
        }

        void ProshopBallPrefab_LockClick(int id, object item)
        {
            mdl_Shop_Item _item = (mdl_Shop_Item)item;
            Singleton<PopupController>.Instance.CreateBuyPopup((mdl_Shop_Item)item);
        }

        /// <summary>
        /// Skips inactive slots, because only active ones carry a bound item. The cast to
        /// mdl_Shop_Item_Gloves fails for any other item model.
        /// </summary>
        void managePins()
        {
            foreach(ProshopGlovePrefab element in _displayList)
            {
                if(element.gameObject.activeSelf)
                {
                    mdl_Shop_Item_Gloves item = (mdl_Shop_Item_Gloves)element.itemObject; 
                    element.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(item.itm_name);
                    element.discription.text = SpriteTextHelper.GetTextFromXMLByKey(item.itm_name + "_disc");
                        // A stat line is hidden when its value is exactly zero. Otherwise it shows
                        // a plus sign before the value, so a strength of 3 reads "+3".
                        if (item.strength == 0f)
                        {
                            element.power.gameObject.SetActive(false);
                        }
                        else
                        {
                            element.power.gameObject.SetActive(true);
                            element.power.text = "+" + item.strength;
                        }

                        // Speed is shown in the unnoun label by the same rule as strength.
                        if (item.speed == 0f)
                        {
                            element.unnoun.gameObject.SetActive(false);
                        }
                        else
                        {
                            element.unnoun.gameObject.SetActive(true);
                            element.unnoun.text = "+" + item.speed;
                        }
        

                    // Only the first linked DLC of type DLC_ICON is loaded into the icon, and its
                    // parent is switched on. If none matches, the icon parent is left as it was.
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

                    // A player whose level is at or above minLevel sees the buy button. Otherwise
                    // the lock button shows the LevelShort text, a space and the required level,
                    // for example 7.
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
        /// Active slots are parented to the vertical group and appended as last siblings in pool
        /// order, so the list on screen follows the sort from initSlotsList.
        /// </summary>
        void addSlotsToList()
        {
            foreach(ProshopGlovePrefab element in _displayList)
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
            // Resets local scale and position on every pooled slot, because reparenting keeps
            // world placement and would otherwise leave slots scaled or offset inside the group.
            foreach(ProshopGlovePrefab element in _displayList)
            {
                element.transform.localScale = Vector3.one;
                element.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Acts only while _displayList is null, so the pool is built and sorted on the first Init
        /// or Refresh and reused after that.
        /// </summary>
        public void initSlotsList()
        {
            if (_displayList == null)
            {
                _displayList = new List<ProshopGlovePrefab>();
                foreach (ProshopGlovePrefab slot in listBalls)
                {
                    _displayList.Add(slot);
                }
  
                List<mdl_Shop_Item> items = new List<mdl_Shop_Item>();
                while (items.Count > _displayList.Count)
                {
                    ProshopGlovePrefab newPrefab = GameObject.Instantiate(prefab);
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
        /// Detaches both static handlers and disables the icon of every pooled slot; unloadDLC does
        /// nothing if the pool was never built.
        /// </summary>
        public override void Hide()
        {

            ProshopGlovePrefab.Click -= ProshopBallPrefab_Click;
            ProshopGlovePrefab.LockClick -= ProshopBallPrefab_LockClick;
            unloadDLC();
        }

        void unloadDLC()
        {
            if (_displayList != null)
			{
                foreach (ProshopGlovePrefab element in _displayList)
				{
                    element.icon.disable();
				}
			}

        }
        
        public override void connectionStateChange()
        {
        }
        
        class XCompare : IComparer<ProshopGlovePrefab>
        {
            public int Compare(ProshopGlovePrefab x1, ProshopGlovePrefab y1)
            {
                var x = (mdl_Shop_Item)x1.itemObject;
                var y = (mdl_Shop_Item)y1.itemObject;

                if (x == null || y == null)
                    return -1;

                // Ascending by cost_count_g: costs 300 for x and 120 for y give -(120 - 300) =
                // 180, so y comes first. The result is cast to int.
                return (int)-(y.cost_count_g - x.cost_count_g);

            }
        }
    }
}
