/*
 * Acts as the proshop hub. Init enables the promotion button depending on the items the client
 * already has and logs the opening. Each public Show method logs a CC_PROSHOP event keyed by its
 * section and then asks the floating menu to open that section's window. The coins, chips and
 * packs entries also register the opened window with ClientAnalitics under a proshop place.
 * Refresh, Hide and connectionStateChange do nothing, so the state is set only in Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Models;
namespace Bowling.GUI
{
	public class ProshopManager : FloatinMenuWnd
	{
		public GameObject prefab;
		public GameObject root;
		public Button Promotion;
		public override void Refresh()
		{
		}
		public override void Init()
		{
			// The Promotion button is interactable only when getItemsOfType returns at least one
			// SIT_PACK item. With an empty list it stays visible but cannot be pressed.
			List<mdl_Item> itemsOfType = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK);
			if (itemsOfType.Count > 0)
			{
				this.Promotion.interactable = true;
			}
			else
			{
				this.Promotion.interactable = false;
			}
			// Unlike the section windows, this logs the opening with an empty string rather than a
			// TypeData dictionary.
			InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, string.Empty);
		}
		public override void Hide()
		{
		}
		public override void connectionStateChange()
		{
		}
		/// <summary>
		/// The log event is sent before the window opens. Each Show method below follows this same
		/// order with its own TypeData key.
		/// </summary>
		public void Show_Balls_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_BALLS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(ProshopBallManager));
		}
		public void Show_Gloves_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_GLOVES, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(ProshopGlovesManager));
		}
		public void Show_Pins_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_PINS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(ProshopPinManager));
		}
		public void Show_Boots_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_SHOES, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(ProshopBootsManager));
		}
		public void Show_Cards_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_CARDS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(GoldenCardManager));
		}
		public void Show_Packs()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_PROMOTION, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			// The packs window is opened with showWindowWithoutStack, whereas every other section
			// here uses showWindow.
			this.floatingMenu.showWindowWithoutStack(typeof(PackFloatingManager));
            // Records that packs were reached from the proshop promotion entry. The coins and
            // chips methods below do the same with their own ShopPlaces values.
            ClientAnalitics.Instance.RegisterForShopping(typeof(PackFloatingManager), ClientAnalitics.ShopPlaces.ProshopPromo);
		}
        public void Show_Coins_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_COINS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(BuyCoinsManager));
            ClientAnalitics.Instance.RegisterForShopping(typeof(BuyCoinsManager), ClientAnalitics.ShopPlaces.ProshopCoins);
		}
        public void Show_Chips_Proshop()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
			data.Add(TypeData.CC_PROSHOP_CHIPS, null);
			InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
			this.floatingMenu.showWindow(typeof(BuyChipsManager));
            ClientAnalitics.Instance.RegisterForShopping(typeof(BuyChipsManager), ClientAnalitics.ShopPlaces.ProshopChips);
		}
	}
}
