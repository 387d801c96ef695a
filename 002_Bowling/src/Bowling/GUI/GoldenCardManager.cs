/*
 * Shows the gold subscription cards and opens a buy popup for the one picked. Init first runs
 * Refresh, which disables btn when the player's Subscription services already include
 * CombinedGold. It then wires the info button to log an event and open ProshopCardsInfo, and
 * writes each card's coin price. Init and buy build the same filtered list, so btnText[i] and
 * buy(i) refer to the same item.
 */
namespace Bowling.GUI
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Globalization;

	using Models;
	using UnityEngine.UI;

	public class GoldenCardManager : FloatinMenuWnd
	{
		public List<Button> btns;
		public List<Text> 	btnText;

		public Sprite gold;

		public Button btn;

		public override void connectionStateChange()
		{
		}
			
		public override void Hide()
		{
			
		}

		public override void Init()
		{
			Refresh();

			FloatingNavigationManager.instance.SetupInfoButtonListener(() =>
			{	
			    Dictionary<TypeData,object> dic = new Dictionary<TypeData,object>();
			    dic.Add(TypeData.CC_PROSHOP_CARDS_INFO, null);
			    
			    InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP,dic);
			    floatingMenu.showWindow(typeof(ProshopCardsInfo));
			});

			List<mdl_Shop_Item> filteredList = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SERVICE,true);	
			List<mdl_Shop_Item_Service> newList = new List<mdl_Shop_Item_Service>();
			// Every SIT_SERVICE item must be a mdl_Shop_Item_Service or the cast throws; only
			// CombinedGold subscriptions are kept, in configured order.
			foreach(mdl_Shop_Item item in filteredList)
			{
				mdl_Shop_Item_Service cointsItem = (mdl_Shop_Item_Service)item;					
				
				if (cointsItem.offerType == OfferType.Subscription && cointsItem.serviceType == ServiceType.CombinedGold)
				{
					newList.Add(cointsItem);
				}
			}

			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberGroupSeparator = " ";
			
			// Needs at least btnText.Count matching items. With a space as group separator, 15000
			// shows as "15 000".
			for(int i=0; i<btnText.Count;i++)
			{
				btnText[i].text = newList[i].cost_count_g.ToString("#,0",nfi);
			}
		}

		public override void Refresh()
		{
			// With no Subscription entry at all, nothing is owned yet, so the button stays usable.
			if (ItemManager.player_inventory.services.ContainsKey(OfferType.Subscription))
			{
				mdl_Services serv = ItemManager.player_inventory.services[OfferType.Subscription];
				
				if (serv.service.ContainsKey(ServiceType.CombinedGold))
				{
					btn.interactable = false;
				}
				else
				{
					btn.interactable = true;
				}
			}
			else
			{
				btn.interactable = true;
			}
		}
		public void buy(int id)
		{
			List<mdl_Shop_Item> filteredList = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SERVICE,true);	
			
			List<mdl_Shop_Item_Service> newList = new List<mdl_Shop_Item_Service>();
			foreach(mdl_Shop_Item item in filteredList)
			{
				mdl_Shop_Item_Service cointsItem = (mdl_Shop_Item_Service)item;					
				
				if (cointsItem.offerType == OfferType.Subscription && cointsItem.serviceType == ServiceType.CombinedGold)
				{
					newList.Add(cointsItem);
				}
			}
			
			Singleton<PopupController>.Instance.CreateBuyPopup(newList[id]);
		}
	}
}
