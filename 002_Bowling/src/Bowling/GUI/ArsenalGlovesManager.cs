/*
 * Shows the owned gloves as a list of draggable icons and lets the player equip a glove by
 * dropping it on the `returner` slot, or take it off by dragging it back out. `Init` must run
 * `initSlotsList`, `addSlotsToList` and `manageBalls` in that order. The first binds each slot to
 * an owned glove and sorts the slots, the second rebuilds the on-screen order, and the third fills
 * in labels and icons. Drag results arrive through the static `DragHandeler.EndDrag` event, which
 * updates the server via `ItemManager` and restyles the slot. `Hide` undoes what `Init` set up.
 */
using System;
using System.Collections.Generic;
using Models;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Common;
namespace Bowling.GUI
{
	public class ArsenalGlovesManager : FloatinMenuWnd
	{
		/// <summary>
		/// Orders slots so that slots with no item and equipped gloves come last. Unequipped gloves
		/// are ordered by rising shop `minLevel`, then `cost_count_g`, then `cost_count_g1`, then
		/// `itm_id`.
		/// </summary>
		class XCompare : IComparer<ProshopGlovePrefab>
		{
			public int Compare(ProshopGlovePrefab x1,ProshopGlovePrefab y1)
			{
				if(x1.itemObject==null )
				{
					// A positive result places `x1` after `y1`, so slots with no item sink to the
					// end.
					return  int.MaxValue;
				}
				if(y1.itemObject==null  )
				{
					return int.MinValue;
				}
				if(x1.itemObject!=null && y1.itemObject!=null)
				{
					
					if(((mdl_Item_Gloves)x1.itemObject).isEquip&&((mdl_Item_Gloves)y1.itemObject).isEquip)
					{
						// Two equipped gloves are ordered by ascending slot `id`, because this
						// equals `x1.id - y1.id`.
						return -(y1.id - x1.id);
					}
					if(((mdl_Item_Gloves)x1.itemObject).isEquip)
					{
						// Equipped gloves sort after all unequipped ones.
						return  int.MaxValue;
					}
					if(((mdl_Item_Gloves)y1.itemObject).isEquip)
					{
						return   int.MinValue;
					}
					mdl_Item_Gloves x = (mdl_Item_Gloves)x1.itemObject;
					mdl_Shop_Item_Gloves xShop =(mdl_Shop_Item_Gloves) ClientItemManager.getShopItemById(x.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					mdl_Item_Gloves y = (mdl_Item_Gloves)y1.itemObject;
					mdl_Shop_Item_Gloves yShop = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(y.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					// For example, `minLevel` 3 against 5 gives -(5-3) = -2, so the level-3 glove
					// is listed first.
					if(xShop.minLevel != yShop.minLevel)
					{
						return - (yShop.minLevel - xShop.minLevel);
					}
					if(yShop.cost_count_g != xShop.cost_count_g)
					{
						return (int) - (yShop.cost_count_g - xShop.cost_count_g);
					}
					if(yShop.cost_count_g1 != xShop.cost_count_g1)
					{
						return (int) - (yShop.cost_count_g1 - xShop.cost_count_g1);
					}
					return - (yShop.itm_id - xShop.itm_id);
				}
				return -1;
			}
		}
		public VerticalLayoutGroup group;
		public ProshopGlovePrefab prefab;
		/// <summary>
		/// Slots already placed in the scene; `initSlotsList` copies them into `_displayList` on
		/// its first call.
		/// </summary>
		public List<ProshopGlovePrefab> listBalls;
		public GameObject backGround;
		/// <summary>
		/// Holds every slot, active or not, in sorted order. It is null until the first
		/// `initSlotsList`.
		/// </summary>
		List<ProshopGlovePrefab> _displayList;
		public GameObject arsenalGlove;

		public LoadDLCContentTexture dlcLoad;
		[SerializeField]
		Color alphaNotEquiped=Color.white;
		[SerializeField]
		Color alphaEquiped=new Color(0.5f,0.5f,0.5f,1);
		/// <summary>
		/// Drop target for the equipped glove. Its `AllowPlaceDelegate` can refuse a drop before it
		/// is placed.
		/// </summary>
		public DropSlot returner;
		public override void Refresh()
		{
			
		}
		public override void Init()
		{
			arsenalGlove.SetActive(true);
			backGround.SetActive(true);
			// This subscription is removed again in `Hide`, so each `Init` needs a matching `Hide`
			// or drag results are handled twice.
			DragHandeler.EndDrag += DragHandeler_endDrag;
			returner.AllowPlaceDelegate = checkDropAllowence;
			initSlotsList();
			addSlotsToList();
			manageBalls();
			FloatingNavigationManager.instance.SetupInfoButtonListener( ()=>
				{

					var  data = new Dictionary<TypeData,object>();
					data.Add(TypeData.CC_PROSHOP_GLOVES_INFO, null);
					InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
					floatingMenu.showWindow(typeof(GlovesInformation));
				});

		}

		/// <summary>
		/// Checks what the player's stats would be if the dragged glove replaced the current one.
		/// It uses the glove's shop stat difference over the current values. The drop is refused if
		/// any equipped ball's `power` would then exceed the new strength total.
		/// </summary>
		bool checkDropAllowence(DragHandeler slot)
		{
			var infoItem = (mdl_Item_Gloves)slot.infoObject;
			var newItem = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(infoItem.item_id, GameModes.COMPETE, GameSubMode.MODE1);
			var currentGlove = ClientItemManager.getCurrentGlove(GameModes.COMPETE);
			// With no glove equipped there is nothing to compare against, so the drop is allowed.
			if(currentGlove == null) return true;
			var shopItem = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(currentGlove.item_id, GameModes.COMPETE, GameSubMode.MODE1);
			var diffStr = newItem.strength - shopItem.strength;
			var diffSpeed = newItem.speed - shopItem.speed;
			var diffSmar = newItem.smartness - shopItem.smartness;
			var totalStr = PlayerManager.getCurrentStrength()+diffStr;
			var totalSpeed = PlayerManager.getCurrentSpeed()+diffSpeed;
			var totalSmart = PlayerManager.getCurrentSmartness()+diffSmar;
			var ballList =new List<mdl_Item_Ball>();
			var icons = new List<int>();
			var listSh = new List<mdl_Shop_Item_Ball>();
			List<mdl_Item> currList =  ClientItemManager.getItemsOfType( SHOP_ITEM_TYPE.SIT_BALL);
			foreach(mdl_Item pr in currList)
			{
				mdl_Shop_Item_Ball prSh =(mdl_Shop_Item_Ball) ClientItemManager.getShopItemById(pr.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					// Only equipped balls whose required power is above the resulting strength are
					// collected.
					if(prSh.power>totalStr )
					{
						if(((mdl_Item_Ball)pr).isEquip)
						{
							icons.Add(prSh.getDLC(DLC_TYPE.DLC_ICON));
							ballList.Add((mdl_Item_Ball)pr);
							listSh.Add((mdl_Shop_Item_Ball)prSh);
						}
					}
			}
			if(ballList.Count>0)
			{
				// The drop is refused, but a clone of the dragged icon is kept. If the player
				// confirms the popup, the clone goes into `returner` and the equip path runs as if
				// the drop had succeeded.
				GameObject go =UnityEngine.Object.Instantiate(slot.gameObject);
				go.GetComponent<DragHandeler>().infoObject=slot.infoObject;
				PopupController.Instance.CreateGlove(icons,newItem.getDLC(DLC_TYPE.DLC_ICON), () =>
					{returner.Add(go,false,false);
						DragHandeler_endDrag(null,go.GetComponent<DragHandeler>().infoObject,true);
					});
				return false;
			}

			return true;
		}

		void DragHandeler_endDrag(UnityEngine.GameObject arg1, object info,bool state)
		{
			mdl_Item_Gloves data =(mdl_Item_Gloves) info;
			if (state == true)
				ItemManager.EquipItem(data.base_ide);
			else
				ItemManager.PullOffItem(data.base_ide);
			// Finds the active slot that holds the dropped glove and applies the new equip state
			// to its model and icon.
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
					mdl_Item_Gloves item = (mdl_Item_Gloves)prefab.itemObject;
					if(item==data)
					{
						item.isEquip = state;
						prefab.itemObject = item;
						if(state==false)
						{
							prefab.icon.picture.color = alphaNotEquiped;
							prefab.icon.GetComponent<DragHandeler>().enabledDrag = true;
						}
						else
						{
							mdl_Shop_Item_Gloves shopItem =(mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(item.item_id, GameModes.COMPETE, GameSubMode.MODE1);
							prefab.icon.picture.color = alphaEquiped;
							// An equipped glove's list icon is locked so it cannot be dragged in
							// twice.
							prefab.icon.GetComponent<DragHandeler>().enabledDrag = false;
							dlcLoad.loadTextureForItem(shopItem);
						}
					}
				}
			}
			// The equip state changed, so the list is re-sorted and re-parented to move the slot
			// to its new place.
			_displayList.Sort(new XCompare());
			addSlotsToList();
		}

		void manageBalls()
		{
			// Empties the drop slot first so it only holds the glove found to be equipped in the
			// loop below.
			returner.Clean(false);
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
					mdl_Item_Gloves item = (mdl_Item_Gloves)prefab.itemObject;
					var shopItem =(mdl_Shop_Item_Gloves) ClientItemManager.getShopItemById(item.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					prefab.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name);
					prefab.discription.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name+"_disc");


					// A stat row is hidden when the glove adds nothing to it. Otherwise it shows
					// the bonus, such as "+3".
					if(shopItem.strength==0)
					{
						prefab.power.gameObject.SetActive(false);
					}
					else
					{
						prefab.power.gameObject.SetActive(true);
						prefab.power.text = "+"+shopItem.strength;
					}

					if(shopItem.speed==0)
					{
						prefab.unnoun.gameObject.SetActive(false);
					}
					else
					{
						prefab.unnoun.gameObject.SetActive(true);
						prefab.unnoun.text ="+"+shopItem.speed ;
					}
					// Only the first link whose DLC type is `DLC_ICON` is used, and the `break`
					// stops the search there.
					foreach(var link in shopItem.dlc_link)
					{

						mdl_DLS_Item dlc = DLCManager.all_server_dlc[link];
						if (dlc.dlc_type == DLC_TYPE.DLC_ICON)
						{
							prefab.icon.prepareImage (link);
							prefab.icon.transform.parent.gameObject.SetActive (true);
							prefab.icon.picture.GetComponent<DragHandeler> ().infoObject = item;
						
						if (item.isEquip) {
							// The picture keeps the normal tint while `returner.Add` is called and
							// is only greyed afterwards. The returned copy, when present, gets its
							// own image and item.
							prefab.icon.picture.color = alphaNotEquiped;
							var copy =	returner.Add (prefab.icon.picture.gameObject,true,true);
							if (copy != null) {
								copy.GetComponent<LoadDLCIconuGUI> ().prepareImage (link);
								copy.GetComponent<DragHandeler> ().infoObject = item;
							}
							prefab.icon.picture.color = alphaEquiped;
							prefab.icon.GetComponent<DragHandeler> ().enabledDrag = false;
							dlcLoad.loadTextureForItem (shopItem);
						} else {
							prefab.icon.picture.color = alphaNotEquiped;
							prefab.icon.GetComponent<DragHandeler> ().enabledDrag = true;
						}


						break;
						}
						} 

				}

			}
		}
		/// <summary>
		/// The first pass moves every slot out of the group. The second puts the active ones back
		/// in `_displayList` order. `SetParent` places each one as the last child, so the sibling
		/// order in the layout matches the sorted list.
		/// </summary>
		void addSlotsToList()
		{
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				prefab.transform.SetParent(group.transform.parent);
			}
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
				if(prefab.transform.parent!=group.transform)
					{
						prefab.transform.SetParent(group.transform);
					}
				}
			}
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				prefab.transform.localScale = UnityEngine.Vector3.one;
				prefab.transform.localPosition = UnityEngine.Vector3.zero ;
			}
		}
		/// <summary>
		/// Binds slot i to owned glove i. For example, 6 slots and 4 gloves leaves the last 2 slots
		/// inactive, and 3 slots and 5 gloves creates 2 new slots from `prefab`.
		/// </summary>
		public void initSlotsList()
		{
			if (_displayList == null)
			{
				_displayList = new List<ProshopGlovePrefab>();
				foreach (ProshopGlovePrefab prefab in listBalls)
				{
					_displayList.Add(prefab);
				}
			}
			List<mdl_Item> itemList =  ClientItemManager.getItemsOfType( SHOP_ITEM_TYPE.SIT_GLOVES);
			while (itemList.Count > _displayList.Count)
			{
				_displayList.Add((ProshopGlovePrefab)UnityEngine.Object.Instantiate(prefab));
			}
			
			// Switches off the surplus slots at the end of the list, from the last one backwards.
			for (int i = 0; i < _displayList.Count - itemList.Count; i++)
			{
				_displayList[_displayList.Count - 1 - i].gameObject.SetActive(false);
			}
			for (int i = 0; i < itemList.Count; i++)
			{
				_displayList[i].gameObject.SetActive(true);
				_displayList[i].id = itemList[i].item_id;
				_displayList[i].itemObject = itemList[i];

			}
			_displayList.Sort(new XCompare());
			foreach(ProshopGlovePrefab prefab in _displayList)
			{
				prefab.transform.localScale = new UnityEngine.Vector3(1,1,1);
			}
		}
		public override void Hide()
		{
			arsenalGlove.SetActive(false);
			// Undoes the `Init` subscription and clears the drop slot and the icon images.
			DragHandeler.EndDrag -= DragHandeler_endDrag;
			backGround.SetActive(false);
			returner.Clean(false);
			unloadDLC();
		}


		void unloadDLC()
		{
			if(_displayList!=null)
			{
				foreach(ProshopGlovePrefab pr in _displayList)
				{
					pr.icon.disable ();
				}
			}
		}
		public override void connectionStateChange()
		{
		}
	}
}
