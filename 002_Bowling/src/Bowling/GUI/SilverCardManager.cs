/*
 * Shows the silver subscription cards and opens a buy popup for the one picked. Init wires the
 * info button to log an event and open ProshopCardsInfo. It then writes the coin price of each
 * CombinedSilver subscription into btnText, logging each service name and the match count. Refresh
 * does nothing, so the buttons stay usable whether or not a card is owned.
 */
namespace Bowling.GUI
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	
	using Models;
	using UnityEngine.UI;

	public class SilverCardManager : FloatinMenuWnd 
	{
		public List<Button> btns;

		public Sprite silver;
		public List<Text> 	btnText;

		public override void connectionStateChange ()
		{
		}

		public override void Hide ()
		{
			
		}

		public override void Init ()
		{
			FloatingNavigationManager.instance.SetupInfoButtonListener(() =>
			{	
				Dictionary<TypeData,object> dic = new Dictionary<TypeData,object>();
				dic.Add(TypeData.CC_PROSHOP_CARDS_INFO, null);
				
				InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP,dic);
				floatingMenu.showWindow(typeof(ProshopCardsInfo));
			});

			List<mdl_Shop_Item> filteredList = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SERVICE,true);	
			List<mdl_Shop_Item_Service> newList = new List<mdl_Shop_Item_Service>();
			// Every SIT_SERVICE item must be a mdl_Shop_Item_Service or the cast throws; buy
			// repeats this filter, so index id matches btnText order.
			foreach(mdl_Shop_Item item in filteredList)
			{
				mdl_Shop_Item_Service cointsItem = (mdl_Shop_Item_Service)item;
				Debug.Log("ss "+cointsItem.itm_name);
				if (cointsItem.offerType == OfferType.Subscription && cointsItem.serviceType == ServiceType.CombinedSilver)
				{
					newList.Add(cointsItem);
				}
			}
			Debug.Log("Obj list " + newList.Count);
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberGroupSeparator = " ";
			
			// Needs at least btnText.Count matching items, or newList[i] throws.
			for(int i=0; i<btnText.Count;i++)
			{
				btnText[i].text = newList[i].cost_count_g.ToString("#,0",nfi);
			}
		}

		public override void Refresh ()
		{
		}
		public void buy(int id)
		{			
			List<mdl_Shop_Item> filteredList = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SERVICE,true);	
			
			List<mdl_Shop_Item_Service> newList = new List<mdl_Shop_Item_Service>();
			foreach(mdl_Shop_Item item in filteredList)
			{
				mdl_Shop_Item_Service cointsItem = (mdl_Shop_Item_Service)item;					
				
				if (cointsItem.offerType == OfferType.Subscription && cointsItem.serviceType == ServiceType.CombinedSilver)
				{
					newList.Add(cointsItem);
				}
			}
			
			Singleton<PopupController>.Instance.CreateBuyPopup(newList[id]);
		}
	}
}
