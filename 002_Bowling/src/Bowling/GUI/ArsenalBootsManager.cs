/*
 * Lists the player's owned shoes as rows in a vertical layout and lets a shoe be dragged onto a
 * drop slot to equip it. Rows come from the serialized rows plus instances of the prefab; they are
 * bound to items and sorted, and only the active rows are parented into the layout in sorted
 * order. manageBalls fills each active row's texts and icon, puts an equipped shoe into the drop
 * slot, and dims and locks its row. When a drag ends, the shoe is equipped or unequipped through
 * ItemManager, its row's look is updated, and the rows are re-sorted and laid out again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Models;
using Common;

namespace Bowling.GUI
{
public class ArsenalBootsManager : FloatinMenuWnd
{
	public VerticalLayoutGroup group;
	public ProshopBootPrefab prefab;
	public List<ProshopBootPrefab> listBalls;
	public GameObject backGround;
	/// <summary>
	/// Working row list: the serialized rows first, then instantiated ones; it grows but never
	/// shrinks, and rows left without an item are deactivated.
	/// </summary>
	private List<ProshopBootPrefab> _displayList;

	public GameObject arsenalShoes;
	public LoadDLCContentTexture dlcLoad;
	
	public DropSlot returner;

	[SerializeField]
	private Color alphaNotEquiped = Color.white;
	[SerializeField]
	private Color alphaEquiped = new Color(0.5f, 0.5f, 0.5f, 1f);

	public override void Refresh ()
	{

	}

	public override void Init ()
	{
		arsenalShoes.SetActive (true);
		backGround.SetActive(true);
		// A static event, removed again in Hide.
		DragHandeler.EndDrag += DragHandeler_endDrag;
		// Order matters: rows must be bound and sorted before they are parented, and manageBalls
		// reads itemObject from each active row.
		initSlotsList();
		addSlotsToList();
		manageBalls();
	}

	void DragHandeler_endDrag (GameObject arg1, object info, bool state)
	{
		mdl_Item_Shoes itemObject = (mdl_Item_Shoes)info;
		if (state) {
			ItemManager.EquipItem(itemObject.base_ide);
		} else {
			ItemManager.PullOffItem(itemObject.base_ide);
		}
		foreach(ProshopBootPrefab currSlot in _displayList)
		{
			if(currSlot.gameObject.activeSelf)
			{
				mdl_Item_Shoes currentItem = (mdl_Item_Shoes)currSlot.itemObject;
				// Matched by reference against the object carried by the drag.
				if(currentItem == itemObject)
				{
					currentItem.isEquip = state;
					currSlot.itemObject = currentItem;
					if(state)
					{
						mdl_Shop_Item_Shoes shopBall = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById(currentItem.item_id, GameModes.COMPETE, GameSubMode.MODE1);
						currSlot.icon.picture.color = alphaEquiped;
						currSlot.icon.GetComponent<DragHandeler>().enabledDrag = false;
						// The texture of the newly equipped shoe is also loaded through dlcLoad.
						dlcLoad.loadTextureForItem(shopBall, DLC_SUB_TYPE.DLCST_NONE);
					}else{
						currSlot.icon.picture.color = alphaNotEquiped;
						currSlot.icon.GetComponent<DragHandeler>().enabledDrag = true;
					}
				}
			}
		}

		// Re-sort and re-parent so the layout follows the changed isEquip flag.
		_displayList.Sort(new XCompare());
		addSlotsToList();
	}

	private void manageBalls()
	{
		returner.Clean(false);
		foreach(ProshopBootPrefab currSlot in _displayList)
		{
			if(currSlot.gameObject.activeSelf)
			{
				mdl_Item_Shoes currentBall = (mdl_Item_Shoes)currSlot.itemObject;
				mdl_Shop_Item_Shoes shopBall = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById(currentBall.item_id, GameModes.COMPETE, GameSubMode.MODE1);
				currSlot.nameLabel.text = SpriteTextHelper.GetTextFromXMLByKey(shopBall.itm_name);
				currSlot.discription.text = SpriteTextHelper.GetTextFromXMLByKey(shopBall.itm_name + "_disc");
				// A zero stat hides its label; otherwise it shows as "+N", so strength 4 gives
				// "+4".
				if (shopBall.strength == 0) {
					currSlot.power.gameObject.SetActive(false);
				} else {
					currSlot.power.gameObject.SetActive(true);
					currSlot.power.text = "+" + shopBall.strength;
				}
				if (shopBall.speed == 0) {
					currSlot.unnoun.gameObject.SetActive(false);
				} else {
					currSlot.unnoun.gameObject.SetActive(true);
					currSlot.unnoun.text = "+" + shopBall.speed;
				}

				// LOAD ICON
				List<int> dlcLinks = shopBall.dlc_link;
				// Only the first DLC_ICON link is used; the break ends the search there.
				foreach(int currDLCItemID in dlcLinks)
				{
					mdl_DLS_Item dls = Managers.DLCManager.all_server_dlc[currDLCItemID];
					if(dls.dlc_type == DLC_TYPE.DLC_ICON)
					{
						currSlot.icon.prepareImage(currDLCItemID);
						currSlot.icon.transform.parent.gameObject.SetActive(true);
						currSlot.icon.picture.GetComponent<DragHandeler>().infoObject = currentBall;
						if(currentBall.isEquip)
						{
							// Set the normal tint before Add so the object handed to the drop slot
							// is not dimmed, then dim the row afterwards.
							currSlot.icon.picture.color = alphaNotEquiped;
							GameObject newSlot = returner.Add(currSlot.icon.picture.gameObject, true, true);
							if(newSlot != null)
							{
								newSlot.GetComponent<LoadDLCIconuGUI>().prepareImage(currDLCItemID);
								newSlot.GetComponent<DragHandeler>().infoObject = currentBall;
							}
							currSlot.icon.picture.color = alphaEquiped;
							currSlot.icon.GetComponent<DragHandeler>().enabledDrag = false;
							dlcLoad.loadTextureForItem(shopBall, DLC_SUB_TYPE.DLCST_NONE);
						}else{
							currSlot.icon.picture.color = alphaNotEquiped;
							currSlot.icon.GetComponent<DragHandeler>().enabledDrag = true;
						}
						break;
					}
				}
			}
		}
	}

	private void addSlotsToList()
	{
		// Every row is first moved out to the group's parent, so that re-parenting the active ones
		// below appends them to the layout in _displayList order; inactive rows stay outside the
		// group.
		foreach(ProshopBootPrefab currSlot in _displayList)
		{
			currSlot.transform.SetParent(group.transform.parent);
		}
		
		foreach(ProshopBootPrefab currSlot in _displayList)
		{
			if(currSlot.gameObject.activeSelf)
			{
				if(currSlot.transform.parent != group.transform)
				{
					currSlot.transform.SetParent(group.transform);
				}
			}
		}
		
		foreach(ProshopBootPrefab currSlot in _displayList)
		{
			// SetParent keeps world position by default, so scale and local position are reset for
			// the layout to place the rows.
			currSlot.transform.localScale = Vector3.one;
			currSlot.transform.localPosition = Vector3.zero;
		}
	}

	public void initSlotsList()
	{
		// The serialized rows are copied only on the first call; later calls reuse the grown list.
		if(_displayList == null)
		{
			_displayList = new List<ProshopBootPrefab>();
			foreach(ProshopBootPrefab currSlot in listBalls)
			{
				_displayList.Add(currSlot);
			}
		}
		List<mdl_Item> itemsOfType = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
		
		while(itemsOfType.Count > _displayList.Count)
		{
			_displayList.Add((ProshopBootPrefab)UnityEngine.Object.Instantiate(prefab));
		}
		
		// Deactivates surplus rows from the end: with 5 rows and 3 shoes, indices 4 and 3 are
		// turned off, then indices 0 to 2 are activated and bound below.
		for (int i = 0; i < _displayList.Count - itemsOfType.Count; i++) {
			_displayList[_displayList.Count - 1 - i].gameObject.SetActive(false);
		}

		for (int i = 0; i < itemsOfType.Count; i++) {
			_displayList[i].gameObject.SetActive(true);
			_displayList[i].id = itemsOfType[i].item_id;
			_displayList[i].itemObject = itemsOfType[i];
		}
		_displayList.Sort(new XCompare());
	}

	public override void Hide ()
	{
		DragHandeler.EndDrag -= DragHandeler_endDrag;
		backGround.SetActive (false);
		returner.Clean(false);
		// Disables the icon loader of every row, inactive ones included.
		unloadDLC();
		arsenalShoes.SetActive (false);
	}

	private void unloadDLC()
	{
		if (_displayList != null) {
			foreach (ProshopBootPrefab currSlot in _displayList) {
				currSlot.icon.disable ();
			}
		}
	}

	public override void connectionStateChange ()
	{

	}

	/// <summary>
	/// Same order as the ball list: unequipped rows first by minLevel, chip cost, coin cost, then
	/// itm_id; equipped rows last by row id, which holds the item_id; rows with no item sort last.
	/// </summary>
	private class XCompare : IComparer<ProshopBootPrefab> 
	{
		public int Compare(ProshopBootPrefab x1, ProshopBootPrefab y1) 
		{
			if(x1.itemObject == null)
			{
				return int.MaxValue;
			}
			if(y1.itemObject == null)
			{
				return int.MinValue;
			}
			// check first and second by isEquip flag
			if( x1.itemObject != null && y1.itemObject != null )
			{
				if( ((mdl_Item_Shoes)x1.itemObject).isEquip && ((mdl_Item_Shoes)y1.itemObject).isEquip )
				{
					// equip - by id
					return -(y1.id - x1.id);
				}else if( ((mdl_Item_Shoes)x1.itemObject).isEquip )
				{
					return int.MaxValue;
				}else if( ((mdl_Item_Shoes)y1.itemObject).isEquip )
				{
					return int.MinValue;
				}else
				{
					// not equip - by level, cost, id
					mdl_Item_Shoes item1 = (mdl_Item_Shoes)x1.itemObject;
					mdl_Shop_Item_Shoes info1 = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById(item1.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					mdl_Item_Shoes item2 = (mdl_Item_Shoes)y1.itemObject;
					mdl_Shop_Item_Shoes info2 = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById(item2.item_id, GameModes.COMPETE, GameSubMode.MODE1);
					if( info1.minLevel != info2.minLevel )
					{
						// min level
						return -(info2.minLevel - info1.minLevel);
					}else if( info2.cost_count_g != info1.cost_count_g )
					{
						// chips
						return (int)(-(info2.cost_count_g - info1.cost_count_g));
					}else if( info2.cost_count_g1 != info1.cost_count_g1 )
					{
						// coins
						return (int)(-(info2.cost_count_g1 - info1.cost_count_g1));
					}else
					{
						// item id
						return -(info2.itm_id - info1.itm_id);
					}
				}
			}
			return -1;
		}
	}
}
}
