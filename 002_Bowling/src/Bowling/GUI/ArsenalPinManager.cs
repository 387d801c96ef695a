/*
 * Lets the player pick the pin set from their owned pins by dragging an icon onto the `returner`
 * slot, and shows the chosen pins on 3D pin objects. It follows the same slot process as the glove
 * window: bind slots to owned items and sort them, re-parent them into the grid, fill labels and
 * icons, then handle `DragHandeler.EndDrag` to equip or take off. `Init` first activates two pin
 * object sets held by `InventaryData._instance`, and `Hide` deactivates them again. There is no
 * check before a drop, because `returner.AllowPlaceDelegate` is not set here.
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
	public class ArsenalPinManager : FloatinMenuWnd
	{
		/// <summary>
		/// Sorts slots with no item and equipped pins to the end. Unequipped pins are ordered by
		/// rising `minLevel`, `cost_count_g`, `cost_count_g1` and then `itm_id`. Two equipped pins
		/// are ordered by slot `id`.
		/// </summary>
		class XCompare : IComparer<ProshopPinPrefab>
		{
			public int Compare(ProshopPinPrefab x1,ProshopPinPrefab y1)
			{
				if(x1.itemObject==null )
				{
					return  int.MaxValue;
				}
				if(y1.itemObject==null  )
				{
					return int.MinValue;
				}
				if(x1.itemObject!=null && y1.itemObject!=null)
				{
					
					if(((mdl_Item_Pins)x1.itemObject).isEquip&&((mdl_Item_Pins)y1.itemObject).isEquip)
					{
						return -(y1.id - x1.id);
					}
					if(((mdl_Item_Pins)x1.itemObject).isEquip)
					{
						return  int.MaxValue;
					}
					if(((mdl_Item_Pins)y1.itemObject).isEquip)
					{
						return   int.MinValue;
					}
					mdl_Item_Pins x = (mdl_Item_Pins)x1.itemObject;
					mdl_Shop_Item_Pins xShop =(mdl_Shop_Item_Pins) ClientItemManager.getShopItemById(x.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					mdl_Item_Pins y = (mdl_Item_Pins)y1.itemObject;
					mdl_Shop_Item_Pins yShop = (mdl_Shop_Item_Pins)ClientItemManager.getShopItemById(y.item_id, GameModes.COMPETE, GameSubMode.MODE1);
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
		/// <summary>
		/// A grid layout holds the pin slots. `addSlotsToList` parents the active slots into it.
		/// </summary>
		public GridLayoutGroup group;
		public ProshopPinPrefab prefab;
		public List<ProshopPinPrefab> listBalls;
		public GameObject backGround;
		List<ProshopPinPrefab> _displayList;
		[SerializeField]
		Color alphaNotEquiped=Color.white;
		[SerializeField]
		Color alphaEquiped=new Color(0.5f,0.5f,0.5f,1);
		public DropSlot returner;
		
		public override void Refresh()
		{
			
		}
		public override void Init()
		{
			backGround.SetActive(true);
			DragHandeler.EndDrag += DragHandeler_endDrag;
			// The pin objects are activated and placed at index 0 before the list is built.
			// `preparePinRenderer` can then apply the equipped set to them during `manageBalls`.
			managePins();
			initSlotsList();
			addSlotsToList();
			manageBalls();

			FloatingNavigationManager.instance.SetupInfoButtonListener( ()=>
				{
					var  data = new Dictionary<TypeData,object>();
					data.Add(TypeData.CC_PROSHOP_PINS_INFO, null);
					InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, data);
					floatingMenu.showWindow(typeof(PinsInformation));
				});
		}

		/// <summary>
		/// Handles both the `pinsArsenal` set and its mirror set in the same way.
		/// </summary>
		void managePins()
		{
			InventaryData._instance.activateObjects(InventaryData._instance.pinsArsenal);
			InventaryData._instance.activateObjects(InventaryData._instance.pinsArsenalMirror);
			InventaryData._instance.placeKegs(InventaryData._instance.pinsArsenal,0);
			InventaryData._instance.placeKegs(InventaryData._instance.pinsArsenalMirror,0);
		}

		void disablePins()
		{
			InventaryData._instance.deactivateObjects(InventaryData._instance.pinsArsenal);
			InventaryData._instance.deactivateObjects(InventaryData._instance.pinsArsenalMirror);
		}
		/// <summary>
		/// Sends the equip or take-off to `ItemManager` and then updates the matching active slot.
		/// Equipping also re-renders the 3D pins with that set.
		/// </summary>
		void DragHandeler_endDrag(UnityEngine.GameObject arg1, object info,bool state)
		{
			mdl_Item_Pins data =(mdl_Item_Pins) info;
			if (state == true)
				ItemManager.EquipItem(data.base_ide);
			else
				ItemManager.PullOffItem(data.base_ide);
			
			foreach(ProshopPinPrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
					mdl_Item_Pins item = (mdl_Item_Pins)prefab.itemObject;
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
							mdl_Shop_Item_Pins shopItem =(mdl_Shop_Item_Pins)ClientItemManager.getShopItemById(item.item_id, GameModes.COMPETE, GameSubMode.MODE1);

							prefab.icon.picture.color = alphaEquiped;
							prefab.icon.GetComponent<DragHandeler>().enabledDrag = false;
							InventaryData._instance.preparePinRenderer(shopItem);
						}
					}
				}
			}
			// The slot's order depends on its equip state, so the list is re-sorted and
			// re-parented after each change.
			_displayList.Sort(new XCompare());
			addSlotsToList();
		}
		/// <summary>
		/// Rebuilds the drop slot from scratch. Each active slot gets its name, description and
		/// first `DLC_ICON` image, and the equipped set is put into `returner` and drawn on the
		/// pins.
		/// </summary>
		void manageBalls()
		{
			returner.Clean(false);
			foreach(ProshopPinPrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
					mdl_Item_Pins item = (mdl_Item_Pins)prefab.itemObject;
					var shopItem =(mdl_Shop_Item_Pins) ClientItemManager.getShopItemById(item.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					prefab.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name);
					prefab.discription.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name+"_disc");
					foreach(var link in shopItem.dlc_link)
					{
						
						mdl_DLS_Item dlc = DLCManager.all_server_dlc[link];
						if (dlc.dlc_type == DLC_TYPE.DLC_ICON)
						{

							prefab.icon.prepareImage (link);
							prefab.icon.transform.parent.gameObject.SetActive (true);
							prefab.icon.picture.GetComponent<DragHandeler> ().infoObject = item;
							
							if (item.isEquip) {
								// The picture is only greyed after it has been passed to
								// `returner.Add`.
								prefab.icon.picture.color = alphaNotEquiped;
								var copy=returner.Add (prefab.icon.picture.gameObject,true,true);
								if(copy!=null)
								{
									copy.GetComponent<LoadDLCIconuGUI>().prepareImage(link);
									copy.GetComponent<DragHandeler>().infoObject = item;
								}
								prefab.icon.picture.color = alphaEquiped;
								prefab.icon.GetComponent<DragHandeler> ().enabledDrag = false;
								InventaryData._instance.preparePinRenderer(shopItem);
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
		/// Re-parents every slot out of the grid, then adds the active ones back in list order.
		/// `SetParent` appends each one as the last child, so the grid shows the sorted order.
		/// </summary>
		void addSlotsToList()
		{
			foreach(ProshopPinPrefab prefab in _displayList)
			{
				prefab.transform.SetParent(group.transform.parent);
			}
			foreach(ProshopPinPrefab prefab in _displayList)
			{
				if((prefab).gameObject.activeSelf)
				{
					if(prefab.transform.parent!=group.transform)
					{
						prefab.transform.SetParent(group.transform);
					}
				}
			}
			foreach(ProshopPinPrefab prefab in _displayList)
			{
				prefab.transform.localScale = UnityEngine.Vector3.one;
				prefab.transform.localPosition = UnityEngine.Vector3.zero ;
			}
		}
		/// <summary>
		/// On the first call it copies `listBalls`, then grows the list from `prefab` until there
		/// is one slot per owned pin set. Extra slots are disabled, and slot i gets item i before
		/// sorting.
		/// </summary>
		public void initSlotsList()
		{
			if (_displayList == null)
			{
				_displayList = new List<ProshopPinPrefab>();
				foreach (ProshopPinPrefab prefab in listBalls)
				{
					_displayList.Add(prefab);
				}
			}
			List<mdl_Item> itemList =  ClientItemManager.getItemsOfType( SHOP_ITEM_TYPE.SIT_PINS);
			while (itemList.Count > _displayList.Count)
			{
				_displayList.Add((ProshopPinPrefab)UnityEngine.Object.Instantiate(prefab));
			}
			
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
		}



		/// <summary>
		/// Reverses `Init`: hides the 3D pins, unsubscribes from `EndDrag`, and clears the drop
		/// slot and the icons.
		/// </summary>
		public override void Hide()
		{
			disablePins();
			DragHandeler.EndDrag -= DragHandeler_endDrag;
			backGround.SetActive(false);
			returner.Clean(false);
			unloadDLC();
		}

		void unloadDLC()
		{
			if(_displayList!=null)
			{
				foreach(ProshopPinPrefab pr in _displayList)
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
