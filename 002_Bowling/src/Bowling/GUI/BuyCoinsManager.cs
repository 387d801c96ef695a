/*
 * Fills a coins shop window from the SIT_COINS shop items and starts a real-money purchase for the
 * picked entry. Init hides the coins button, logs the shop opening, shows the coin balance and
 * writes each entry's amount, localized name and price. Hide brings the button back, and Refresh
 * reruns Init.
 */
using Common;
namespace Bowling.GUI
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine.UI;
	using Models;

	public class BuyCoinsManager : FloatinMenuWnd
	{
		public GameObject CoinsButton;

		public List<CoinsChipsPrefab> items;

		public Text CurrentBalance;

		public override void connectionStateChange()
		{
		}

		public override void Hide()
		{
			CoinsButton.SetActive (true);
		}

		public override void Init()
		{
			InfoManager.SendEvent(LOG_EVENTS.OPEN_REAL_SHOP,string.Empty);


			CoinsButton.SetActive(false);

			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberGroupSeparator = " ";

			List<mdl_Shop_Item> list = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_COINS,true);
			CurrentBalance.text = Managers.PlayerManager.getCoins().ToString("#,0",nfi);
				
			// Entry i pairs with list[i], the same index that buy(id) uses, so the list needs at
			// least items.Count entries.
			for (int i = 0; i < items.Count; i++)
			{		
				items[i].price.text = ((mdl_Shop_Item_Coins)list[i]).coins_count.ToString("#,0",nfi);
				items[i].name.text = SpriteTextHelper.GetTextFromXMLByKey(list[i].itm_name);
				
				
				if (ItemBuyHelper.m_StoreController != null && ItemBuyHelper.m_StoreController.products != null)
				{
					// Store product ids differ by platform: the iOS id is the default and Android
					// switches to the Google id. A price of 1299.5 with code EUR prints as "EUR 1
					// 299.5".
					string id = list[i].ios_link;
					if (Application.platform == RuntimePlatform.Android)
						id = list[i].google_link;
					
					if (ItemBuyHelper.m_StoreController.products.WithID(id) != null)		
					{							
						items[i].realPrice.text = ItemBuyHelper.m_StoreController.products.WithID(id).metadata.isoCurrencyCode + " " +
												  ItemBuyHelper.m_StoreController.products.WithID(id).metadata.localizedPrice.ToString("#,0.###",nfi);
					}
				}
				else
				{
					items[i].realPrice.text = "USD " + list[i].cost_count_r.ToString();
				}
				
			}
		}
		public void buy(int id)
		{
			List<mdl_Shop_Item> list = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_COINS,true);
			ItemBuyHelper._instance.purchaiseItem(list [id], COST_TYPE.CT_REAL, SpinType.NONE);
		}
			
		public override void Refresh()
		{
			Init();
		}
	}
}
