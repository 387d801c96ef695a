/*
 * Builds a swipeable window of real-money packs. Init takes either every owned pack that has a
 * shop entry, or only the head of the static onlyOnePack queue. It grows or hides the pool of
 * PackManager slots, fills each slot as a simple or complex pack with colors, prices, timers and
 * buy buttons, and then schedules changePage to scroll to the static id. Hide drops the queue head
 * and answers its event. CloseClick picks the next window from the static flags. While flag is
 * set, Update scales each slot by its distance from the centre.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Models;
using Client.ResourceSystem;
using Managers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using System.Globalization;
using Common;

namespace Bowling.GUI
{
	public class PackFloatingManager : FloatinMenuWnd
	{
		public static bool showLikeAPopup = false;
		/// <summary>
		/// Target for changePage, read first as a pack item id and then as a page index; -1 means
		/// no target. Init fills it when it is -1, and changePage resets it to -1.
		/// </summary>
		public static int id = -1;
		/// <summary>
		/// When set, finding no packs in Init or closing the window leads to PopupUnLock, and the
		/// flag is cleared.
		/// </summary>
		public static bool showUnLock = false;
		public UnityEvent onepackact;
		/// <summary>
		/// Queue of shop item ids shown one at a time. Init shows element 0, Hide removes element
		/// 0, and CloseClick reopens the window while more than one id remains.
		/// </summary>
		public static List<int> onlyOnePack = new List<int>();
		/// <summary>
		/// True from Init until Hide; Update only rescales slots while it is set.
		/// </summary>
		public bool flag = false;
		/// <summary>
		/// Reusable pool of pack views. It grows by instantiating Prefab and is never shrunk;
		/// surplus entries are only deactivated.
		/// </summary>
		public List<PackManager> sales;
		public ScrollSnap root;
		public GameObject listroot;
		/// <summary>
		/// Looked up by PackID. The backImageID it yields is then used as an index both into this
		/// list and into SimplePack.imagePaths.
		/// </summary>
		public List<PackDesing> packdesing;
		public PackManager Prefab;
		/// <summary>
		/// When set and at most one queued pack is left, closing opens HTHPostGame and clears the
		/// flag.
		/// </summary>
		public static bool isPostGame = false;
		/// <summary>
		/// Formats store prices with a space as the group separator, so "#,0.###" turns 1234.5 into
		/// "1 234.5".
		/// </summary>
		public NumberFormatInfo f = new NumberFormatInfo() { NumberGroupSeparator = " " };
		public PackFloatingManager() : base()
		{
		}

		public override void Refresh()
		{
			this.Hide();
		}

		/// <summary>
		/// Must run before the window is shown, because it fills the slots that Update, changePage
		/// and the buttons rely on.
		/// </summary>
		public override void Init()
		{
			List<mdl_Item> packs = new List<mdl_Item>();
		flag = true;

		if (onlyOnePack.Count < 1)
		{
		
				// Unviewed packs are reported to the server and flagged locally, so the next Init
				// finds none of them.
				List<mdl_Item> recived =
				ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK).Where(x => !(x as mdl_Item_Pack).viewed).ToList();
				if (recived.Count > 0)
				{
					foreach (var item in recived)
					{
						ItemManager.InformServerPackViewed(item.base_ide);
						(item as mdl_Item_Pack).viewed = true;
					}
				}

			// Adds the first owned item for each shop pack entry; shop packs the player does not
			// own are skipped.
			foreach (var item in ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PACK, true))
			{
				if (ClientItemManager.getItemShop(item.itm_id).Count != 0)
				{
					var itm = ClientItemManager.getItemShop(item.itm_id).FirstOrDefault();
					packs.Add(itm);
				}
			}
				// Sorting by base_ide keeps page order stable between calls.
				packs = packs.OrderBy(item => item.base_ide).ToList();
				// After choosing the next window, execution still continues with the empty list,
				// so every slot is hidden below.
				if (packs.Count == 0) { 
				if (showUnLock)
				{
					showUnLock = false;
					floatingMenu.showWindow(typeof(PopupUnLock));
				}
				else
				{
					floatingMenu.closeClick();
				}
					
				}
			}
			else
		{
				// Only the queue head is shown; it is marked viewed on the server and locally
				// straight away.
				onepackact.Invoke();
				var itm = ClientItemManager.getItemShop(onlyOnePack[0]).FirstOrDefault();
				packs.Add(itm);
				ItemManager.InformServerPackViewed(itm.base_ide);
				(itm as mdl_Item_Pack).viewed = true;
			}
			// Every slot is reactivated first, so a slot hidden by an earlier Init can be reused.
			foreach (var item in sales)
			{
				item.gameObject.SetActive(true);
			}

			// With 5 slots and 3 packs, slots 3 and 4 are hidden. With 2 slots and 4 packs, two
			// new slots are created under listroot, and their local scale is reset to 1 after
			// re-parenting.
			if (sales.Count >= packs.Count)
			{
				for (int i = packs.Count; i < sales.Count; i++)
				{
					sales[i].gameObject.SetActive(false);
				}
			}
			else
			{
				for (int i = sales.Count; i < packs.Count; i++)
				{
					var go = Instantiate(Prefab);
					go.transform.SetParent(listroot.transform);
					go.transform.localScale = new Vector3(1, 1, 1);
					sales.Add(go);
				}
			}

			for (int i = 0; i < packs.Count; i++)
			{
				// changePage uses PackId to find the slot for the requested pack.
				sales[i].PackId = packs[i].item_id;
				switch ((ConfigManager.getShopItemById(packs[i].item_id) as mdl_Shop_Item_Pack).subtype)
				{
					case PackType.SIMPLE:
						sales[i].simplepack.gameObject.SetActive(true);
						sales[i].complexpack.gameObject.SetActive(false);
						// Expects exactly one design entry for this pack id, since SingleOrDefault
						// throws when two entries share a PackID.
						var colorNumber = packdesing.SingleOrDefault(x => x.PackID == packs[i].item_id).backImageID;
						SimplePack simp = sales[i].simplepack;
						simp.back.color = packdesing[colorNumber].backGround;
						simp.button.color = packdesing[colorNumber].button;
						simp.txt.color = packdesing[colorNumber].txt;
						simp.sales.color = packdesing[colorNumber].titleColor;
						// The background sprite is replaced only when imagePaths has an entry at
						// that index; otherwise the slot keeps its current sprite.
						if (colorNumber < simp.imagePaths.Count)
						{
							var sprite = ResourceSystem.Instance.LoadAsset<Sprite>(simp.imagePaths[colorNumber]);
							simp.BackgroundImage.sprite = sprite;
						}

						var pack = ConfigManager.getShopItemById(packs[i].item_id) as mdl_Shop_Item_Pack;
						// The value -2018 leaves the discount label empty; any other value such as
						// 30 shows "30% off".
						if (pack.discountPercent == -2018)
						{
							simp.sales.text = "";
						}
						else
						{
							simp.sales.text = pack.discountPercent + "% off";
						}
						simp.txt.text = "USD " + pack.cost_count_r.ToString();
						// count is the number of reward entries: one for positive chips, one for
						// positive coins, plus each contained shop item. For example, chips 500,
						// coins 0 and two items give 3, which selects the three-entry layout.
						int count = 0;
						if (pack.chips > 0)
						{
							count++;
						}
						if (pack.coins > 0)
						{
							count++;
						}
						count += pack.shop_item_id.Count;
						// Listeners are cleared first because slots are reused across Init calls,
						// and each call would otherwise add another handler.
						simp.closeButton.onClick.RemoveAllListeners();
						simp.closeButton.onClick.AddListener(
								CloseClick
							);
						simp.four.root.SetActive(false);
						simp.two.root.SetActive(false);
						simp.three.root.SetActive(false);
						simp.five.root.SetActive(false);
						simp.six.root.SetActive(false);
						simp.button.GetComponent<Button>().onClick.RemoveAllListeners();
						int j = pack.itm_id;
						simp.button.GetComponent<Button>().onClick.AddListener(() => { buy(j); });

						// If the store controller and product exist, the store's ISO code and
						// localized price replace the USD text. For example, EUR with 1234.5 gives
						// "EUR 1 234.5". An exception leaves the USD text set just above.
						if (ItemBuyHelper.m_StoreController != null)
						{
							if (ItemBuyHelper.m_StoreController.products.WithID(pack.google_link) != null)
							{

								try
								{
									simp.txt.text = ItemBuyHelper.m_StoreController.products.WithID(pack.google_link).metadata.isoCurrencyCode + " " + ItemBuyHelper.m_StoreController.products.WithID(pack.google_link).metadata.localizedPrice.ToString("#,0.###", f);
								}
								catch
								{

								}
							}
							else
							{
								simp.txt.text = "USD " + pack.cost_count_r.ToString();
							}
						}
						else
						{
							simp.txt.text = "USD " + pack.cost_count_r.ToString();
						}

						// The timer and every sale label are switched off first, so only one of
						// them is turned back on below.
						simp.counter.SetActive(false);

						foreach (var label in simp.salesLabels)
						{
							label.SetActive(false);
						}

						// A value of -1 means no timer. One of the first three labels is chosen by
						// slot index, so slot 4 shows label 1, and salesLabels needs at least
						// three entries.
						if (pack.hoursLasts == -1)
						{
							simp.salesLabels[i % 3].SetActive(true);
						}
						else
						{
							// Remaining time is buyDate plus hoursLasts minus the current server
							// time in UTC. Hours are padded to two digits and days to three, so 1
							// day 5 hours shows "001" and "05".
							var dif = ((packs[i] as mdl_Item_Pack).buyDate - SystemManager.GetServerTime().ToUniversalTime()) + TimeSpan.FromHours(pack.hoursLasts);
							simp.saleTimer.hours[0].text = dif.Hours.ToString("00")[0].ToString();
							simp.saleTimer.hours[1].text = dif.Hours.ToString("00")[1].ToString();
							simp.saleTimer.days[0].text = (dif.Days).ToString("000")[0].ToString();
							simp.saleTimer.days[1].text = dif.Days.ToString("000")[1].ToString();
							simp.saleTimer.days[2].text = dif.Days.ToString("000")[2].ToString();
							simp.counter.SetActive(true);
						}

					// A count outside 2 to 6 logs an error and leaves every layout hidden.
					switch (count)
						{
							case 2:
								SetData(pack, simp.two);
								break;
							case 3:
								SetData(pack, simp.three);
								break;
							case 4:
								SetData(pack, simp.four);
								break;
							case 5:
								SetData(pack, simp.five);
								break;
							case 6:
								SetData(pack, simp.six);
								break;
							default:
								Debug.LogError("TOO MANY ITEMS IN THE PACK number" + i);
								break;
						}
						break;
					// Sub-items are written from the highest subpack slot downward, because num
					// starts at Count - 1 and decrements. Three sub-items fill slots 2, 1 and 0.
					case PackType.COMPLEX:
						sales[i].simplepack.gameObject.SetActive(false);
						sales[i].complexpack.gameObject.SetActive(true);
						ComplexPack comp = sales[i].complexpack;
						comp.closeButton.onClick.RemoveAllListeners();
						comp.closeButton.onClick.AddListener(
								CloseClick
							);
						var cp = ConfigManager.getShopItemById(packs[i].item_id) as mdl_Shop_Item_Pack;
						int num = cp.shop_item_id.Count - 1;
						// The background color comes from the pack's configured RGB channels and
						// is fully opaque.
						comp.backGround.color = new Color32(cp.channelRed, cp.channelGreen, cp.channelBlue, 255);
						if (cp.hoursLasts != -1)
						{
							var dif = ((packs[i] as mdl_Item_Pack).buyDate - SystemManager.GetServerTime().ToUniversalTime()) + TimeSpan.FromHours(cp.hoursLasts);
							comp.saleTimer.hours[0].text = dif.Hours.ToString("00")[0].ToString();
							comp.saleTimer.hours[1].text = dif.Hours.ToString("00")[1].ToString();
							comp.saleTimer.days[0].text = (dif.Days).ToString("000")[0].ToString();
							comp.saleTimer.days[1].text = dif.Days.ToString("000")[1].ToString();
							comp.saleTimer.days[2].text = dif.Days.ToString("000")[2].ToString();
							comp.counter.SetActive(true);
						}
						foreach (var item in cp.shop_item_id)
						{
							var subpack = (ConfigManager.getShopItemById(item) as mdl_Shop_Item_Pack);
							comp.subpacks[num].Chips.text = UGUIHelper.KiloFormat(subpack.chips);
							comp.subpacks[num].Coins.text = UGUIHelper.KiloFormat(subpack.coins);
							comp.subpacks[num].percent.text = subpack.discountPercent.ToString() + "% OFF";
							comp.subpacks[num].price.text = subpack.cost_count_r.ToString() + " USD";
							foreach (var img in comp.subpacks[num].imageID)
							{
								img.image.SetActive(false);
							}
							// Expects an imageID entry whose ID equals the sub-item id. Its image
							// is shown, and its colors tint the price text, button and border.
							var imgID = comp.subpacks[num].imageID.Where(x => x.ID == subpack.itm_id).FirstOrDefault();
							imgID.image.SetActive(true);
							comp.subpacks[num].price.color = imgID.textColor;
							comp.subpacks[num].button.image.color = imgID.buttonColor;
							comp.subpacks[num].border.color = imgID.buttonColor;
							int subId = subpack.itm_id;
							comp.subpacks[num].button.onClick.RemoveAllListeners();
							comp.subpacks[num].button.onClick.AddListener(() => { buy(subId); });
							// The store price is used only when it is non-zero. Otherwise, or if
							// the lookup throws, "USD" plus cost_count_r is shown.
							if (ItemBuyHelper.m_StoreController != null)
							{
								if (ItemBuyHelper.m_StoreController.products.WithID(subpack.google_link) != null)
								{

									try
									{
										if (ItemBuyHelper.m_StoreController.products.WithID(subpack.google_link).metadata.localizedPrice != 0)
										{
											comp.subpacks[num].price.text = ItemBuyHelper.m_StoreController.products.WithID(subpack.google_link).metadata.isoCurrencyCode + " " + ItemBuyHelper.m_StoreController.products.WithID(subpack.google_link).metadata.localizedPrice.ToString("#,0.###", f);
										}
										else
										{
											comp.subpacks[num].price.text = "USD " + subpack.cost_count_r.ToString();
										}
									}
									catch
									{
										comp.subpacks[num].price.text = "USD " + subpack.cost_count_r.ToString();
									}
								}
								else
								{
									comp.subpacks[num].price.text = "USD " + subpack.cost_count_r.ToString();
								}
							}
							else
							{
								comp.subpacks[num].price.text = "USD " + subpack.cost_count_r.ToString();
							}
							num--;
						}
						break;
				}

			}

			// Once all slots are filled, the ScrollSnap re-measures its items and returns to its
			// first page.
			root.UpdateListItemsSize();
			root.UpdateListItemPositions();
			root.ResetPage();
			// With no target, id becomes the last index. For 4 packs that is 3, and an empty list
			// gives -1, which makes changePage do nothing.
			if (id == -1)
			{
				id = packs.Count - 1;
			}

		// changePage runs after 0.2 seconds instead of straight away.
		InvokeExtension.BetterInvoke(this, changePage, 0.2f);

		Processing._instance.Hide();
		}

		/// <summary>
		/// If a slot carries PackId == id, scrolls to that slot's position. Otherwise id is used as
		/// a page index, and that fallback also applies when several slots share the PackId and
		/// SingleOrDefault throws. Clearing id afterwards means the next Init starts from the
		/// default.
		/// </summary>
		void changePage()
		{
			if (id != -1) {
				try
				{
					PackManager pack = sales.SingleOrDefault(x => x.PackId == id);
					if (pack != null)
					{
						var index = sales.IndexOf(pack);
						root.ChangePage(index, true);
					}
					else
					{
						root.ChangePage(id, true);
					}
				}
				catch
				{
					root.ChangePage(id, true);
				}
				id = -1;
			}
		}

		/// <summary>
		/// Checks are ordered: the unlock flag first, then the queue length, then isPostGame, and
		/// only then a plain close. With more than one queued pack, the window is closed and opened
		/// again so Init runs once more.
		/// </summary>
		public void CloseClick()
		{
			if (showUnLock)
			{
				if (onlyOnePack.Count > 1)
				{
					floatingMenu.closeClick();
					floatingMenu.showWindow(typeof(PackFloatingManager));
				}
				else
				{
					showUnLock = false;
					floatingMenu.showWindow(typeof(PopupUnLock));
				}

			}
			else if (onlyOnePack.Count > 1)
			{
				floatingMenu.closeClick();
				floatingMenu.showWindow(typeof(PackFloatingManager));
			}
			else
			if (isPostGame)
			{
				isPostGame = false;
				floatingMenu.showWindow(typeof(HTHPostGame));
			}else
			floatingMenu.closeClick();
		}

		/// <summary>
		/// Looks up the shop item and starts a real-currency purchase for it; the id is also
		/// written to the error log.
		/// </summary>
		public void buy(int id)
		{
			Debug.LogError(id);
			mdl_Shop_Item item = ConfigManager.getShopItemById(id);
			ItemBuyHelper._instance.purchaiseItem(item, COST_TYPE.CT_REAL, SpinType.NONE);
		}

		/// <summary>
		/// Fills packview.objs in a fixed order: contained items first, then chips, then coins. Two
		/// items plus chips and coins fill objs 0 and 1 with items, 2 with chips and 3 with coins,
		/// so objs must have at least count entries.
		/// </summary>
		public void SetData(mdl_Shop_Item_Pack pack, Pack packview)
		{
			var num = 0;
			packview.root.SetActive(true);
			foreach (var item in pack.shop_item_id)
			{
				packview.objs[num].SetItemById(item);
				num++;
			}
			if (pack.chips > 0)
			{
				packview.objs[num].SetChips(pack.chips);
				num++;
			}
			if (pack.coins > 0)
			{
				packview.objs[num].SetCoins(pack.coins);
				num++;
			}
		}

		/// <summary>
		/// Color set for one simple pack, matched by PackID; titleColor defaults to white.
		/// </summary>
		[Serializable]
		public class PackDesing
		{
			public Color32 backGround;
			public Color32 txt;
			public Color32 button;
			public Color32 titleColor = Color.white;
			public int backImageID;
			public int PackID;
		}

		/// <summary>
		/// Clears flag, which stops Update from rescaling. If the queue head belongs to the login
		/// or post-game pack list, its stacked event is answered as VIEWED and it is removed from
		/// that list, with the login list checked first. The head always leaves the queue.
		/// </summary>
		public override void Hide()
		{
			flag = false;
			showLikeAPopup = false;
			if (onlyOnePack.Count() > 0)
			{
				if (EventManager.GetLoginPackList().Contains(onlyOnePack[0]) || EventManager.GetPostGamePackList().Contains(onlyOnePack[0]))
				{
					if (EventManager.EventStack.ContainsKey(onlyOnePack[0]))
					{
						EventManager.Answer_Universal_Event(EventManager.EventStack[onlyOnePack[0]], EventUsage.VIEWED);
					}
					if (EventManager.GetLoginPackList().Contains(onlyOnePack[0]))
					{
						EventManager.RemoveLoginPackElement(onlyOnePack[0]);
					}
					else
					{
						EventManager.RemovePostGamePackElement(onlyOnePack[0]);
					}
				}

				onlyOnePack.Remove(onlyOnePack[0]);
			}
		}

		public override void connectionStateChange()
		{
		}

		void Update()
		{
			if (flag)
			{
				SetScale();
			}
		}

		/// <summary>
		/// The scale is Lerp(0.8, 1, 1 - |dx| / width). A centred slot gets 1, a slot half a width
		/// away gets 0.9, and Lerp clamps anything a full width or more away at 0.8.
		/// </summary>
		public void SetScale()
		{
			Vector3 Center = root.transform.position;

			foreach (var item in sales)
			{
				float Scale;
				Scale = 1f;
				Scale = Mathf.Lerp(0.8f, 1f, (-Mathf.Abs((Center.x - item.transform.position.x) / item.gameObject.GetComponent<RectTransform>().sizeDelta.x)) + 1);
				item.transform.localScale = new Vector3(Scale, Scale, Scale);
			}
		}
	}
}
