/*
 * Fills a chips shop window from the SIT_COINS1 shop items and sends the chosen one to a
 * real-money purchase. Init hides the chips button, logs the shop opening, shows the chip balance
 * and writes each entry's name, amount and store price. Hide shows the button again, and Refresh
 * simply reruns Init. Entry i and buy(i) both index the same configured list, so the prefab order
 * must follow that list.
 */
using Common;
namespace Bowling.GUI
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine.UI;
	using Models;

	public class BuyChipsManager : FloatinMenuWnd
	{
		public GameObject ChipsButton;

		public List<CoinsChipsPrefab> items;

		public Text CurrentBalance;
		
		public override void connectionStateChange()
		{			
		}

		public override void Hide()
		{
			ChipsButton.SetActive (true); 			
		}

		public override void Init()
		{
			InfoManager.SendEvent(LOG_EVENTS.OPEN_REAL_SHOP,string.Empty);
			ChipsButton.SetActive(false);

			// The group separator is a space, so 1234567 prints as "1 234 567"; all other symbols
			// keep the invariant defaults.
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberGroupSeparator = " ";

			List<mdl_Shop_Item> list = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_COINS1,true);
			CurrentBalance.text = Managers.PlayerManager.getChips().ToString("#,0",nfi);

			// The list must hold at least items.Count entries, each a mdl_Shop_Item_Coins1, or the
			// index or the cast throws.
			for (int i = 0; i < items.Count; i++)
			{				
				items[i].name.text = SpriteTextHelper.GetTextFromXMLByKey(((mdl_Shop_Item_Coins1)list[i]).itm_name);
				items[i].price.text = ((mdl_Shop_Item_Coins1)list[i]).coins_count.ToString("#,0",nfi);

				// Uses the Google product id on every platform; without an initialized store
				// controller or a store product the configured USD price is shown.
				if (ItemBuyHelper.m_StoreController != null && ItemBuyHelper.m_StoreController.products.WithID(list[i].google_link) != null)
				{
					items[i].realPrice.text = ItemBuyHelper.m_StoreController.products.WithID(list[i].google_link).metadata.isoCurrencyCode + " " +
											  ItemBuyHelper.m_StoreController.products.WithID(list[i].google_link).metadata.localizedPrice.ToString("#,0.###",nfi);
				}
				else 
				{
					items[i].realPrice.text = "USD " + list[i].cost_count_r;
				}
				
			}
		}

		public void buy(int id)
		{			
			List<mdl_Shop_Item> list = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_COINS1,true);
			ItemBuyHelper._instance.purchaiseItem (list [id], COST_TYPE.CT_REAL, SpinType.NONE);
		}

		public override void Refresh()
		{
			Init();
		}
	}

}
