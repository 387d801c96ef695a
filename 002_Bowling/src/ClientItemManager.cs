/*
 * Works out which shop definitions and owned items (balls, shoes, pins, gloves, styles, rack
 * spots) apply to the current game. It chooses between the player's inventory in ItemManager, shop
 * data from ConfigManager, and local item sets built once from bundled data. The static
 * constructor parses the bundled shop list into offlineItems and builds two local inventories from
 * it: offlineItemsInventary, used by tutorial and offline fun play, and offlineItemsPractice, used
 * by training when the player owns nothing. Most getters have an overload that reads the mode and
 * sub-mode from GameParams and one that takes them. Each switches on the mode to pick a dictionary
 * and returns the first equipped match, or null (or -1 for ids) for combinations it does not
 * handle.
 */
using System;
using System.Collections.Generic;
using Parser;
using UnityEngine;

using Models;
using Managers;
using Client.Core;

static public class ClientItemManager
{

    /// <summary>
    /// Key for the practice reference ball in offlineItemsPractice. Being negative, it stays
    /// outside the run of keys counted up from 1, so the two never collide.
    /// </summary>
    static public int REFERENCE_BALL_ID = -100;
    static public int tutorialBallID;

    /// <summary>
    /// Shop definitions parsed from the bundled data, keyed by itm_id. A duplicate itm_id in that
    /// data makes Add throw inside the static constructor.
    /// </summary>
    static private Dictionary<int, mdl_Shop_Item> offlineItems;
    /// <summary>
    /// Local inventory keyed by ids counted from 1: shoes 1, first pins 2, second pins 3, then one
    /// entry for each non-practice ball in shop order.
    /// </summary>
    static private Dictionary<int, mdl_Item> offlineItemsInventary;
    /// <summary>
    /// Training fallback inventory: shoes at key 1, equipped practice balls from key 2, and the
    /// reference ball at REFERENCE_BALL_ID.
    /// </summary>
    static private Dictionary<int, mdl_Item> offlineItemsPractice;

    /// <summary>
    /// Filled outside this class. getShopItemById checks it before any mode-specific source, so an
    /// id here overrides every other dictionary.
    /// </summary>
    static public Dictionary<int, mdl_Shop_Item> customballsshop = new Dictionary<int, mdl_Shop_Item>();

    /// <summary>
    /// Checked first by getItem in every mode, so its keys shadow the same keys in the offline,
    /// practice and player inventories.
    /// </summary>
    static public Dictionary<int, mdl_Item> customballsitem = new Dictionary<int, mdl_Item>();


    /// <summary>
    /// Inventory key of the ball in use, resolved by getCurrentBall through getItem. At -1 it finds
    /// nothing unless one of the dictionaries has a key of -1.
    /// </summary>
    static public int selectedBallID = -1;


    /// <summary>
    /// Runs once, before the first use of this class, so Director.Instance and its DataObject must
    /// already be set up by then. The bundled data needs at least one shoes item and two pins
    /// items, or the [0] and [1] indexing below throws.
    /// </summary>
    static ClientItemManager()
    {

        int id = 1;
        // shop
        var funItems = Director.Instance.DataObject.FunItems;
        // The parsed list fills offlineItems first, because every getOfflineShopItemsOfType call
        // below reads that dictionary.
        var items = ShopItemParser.ParseShopItem(funItems.text);

        // used for tutorial / train gameMode offline
        offlineItems = new Dictionary<int, mdl_Shop_Item>();
        foreach (var item in items)
        {
            offlineItems.Add(item.itm_id, item);
        }

        offlineItemsInventary = new Dictionary<int, mdl_Item>();

        //Shoe
        var shoes = new mdl_Item_Shoes();
        // [0] takes the first shoes entry in offlineItems' enumeration order, so the order of the
        // bundled data decides which shoes are given.
        shoes.BuyItem(getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES)[0]);
        shoes.isEquip = true;
        offlineItemsInventary.Add(id, shoes);
        shoes.base_ide = id;
        id++;

        //Pins
        var pins = new mdl_Item_Pins();
        pins.BuyItem(getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_PINS)[0]);
        pins.isEquip = true;
        pins.base_ide = id;
        offlineItemsInventary.Add(id, pins);
        id++;
		//go to pins number 2
		var pins2 = new mdl_Item_Pins();
		// The second pins item goes into the inventory unequipped, so the equipped-pins searches
		// return the first pins at key 2.
		pins2.BuyItem(getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_PINS)[1]);
		pins2.isEquip = false;
		pins2.base_ide = id;
		offlineItemsInventary.Add(id, pins2);
		id++;

        //Ball
		var spinIndexCounter = 0;
        foreach (mdl_Shop_Item item in getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_BALL))
        {


            // Balls whose name contains PRACTICE (in any case) are held back here and used only
            // for the practice inventory built below.
            if (!item.itm_name.ToUpper().Contains("PRACTICE"))
            {
                mdl_Item_Ball ball;

                // Two shop ids get fixed spin settings. Id 55 gets BELMO with RPM 600, tilt 10 and
                // rotation 90. Id 11 gets STROKER with every spin value 0. Neither one moves the
                // spin counter.
                if (item.itm_id == 55)
                {
                    ball = new mdl_Item_Ball(SpinType.BELMO);
                    ball.BuyItem(item);
                    ball.RPM = 600f;
                    ball.axisTilt = 10f;
                    ball.axisRotation = 90f;
                }
                else if (item.itm_id == 11)
                {
                    ball = new mdl_Item_Ball(SpinType.STROKER);
                    ball.BuyItem(item);
                    ball.RPM = 0f;
                    ball.axisTilt = 0f;
                    ball.axisRotation = 0f;
                }
                else
                {
                    // Other balls take spin types in enum order. The counter advances only when
                    // the shop ball's own ballType is not REGULAR, and wraps to 0 once it reaches
                    // the number of SpinType values; this assumes the enum values are the
                    // contiguous integers from 0.
                    ball = new mdl_Item_Ball((SpinType)spinIndexCounter);
                    if (((mdl_Shop_Item_Ball)item).ballType != BallTypes.REGULAR)
                    {
                        spinIndexCounter++;
                    }

                    if (spinIndexCounter >= Enum.GetValues(typeof(SpinType)).Length)
                    {
                        spinIndexCounter = 0;
                    }

                    ball.BuyItem(item);
                }


                
                // Every non-practice ball is equipped. That lets getBallsOnReturner, which keeps
                // only equipped balls, offer all of them in offline modes.
                ball.isEquip = true;
                ball.base_ide = id;
                offlineItemsInventary.Add(id, ball);
                id++;
                
            }

        }

        // Keys restart at 1 because the practice inventory is a separate dictionary from the one
        // above.
        id = 1;
        offlineItemsPractice = new Dictionary<int, mdl_Item>();

        //Shoe
        shoes = new mdl_Item_Shoes();
        shoes.BuyItem(getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES)[0]);
        shoes.isEquip = true;
        offlineItemsPractice.Add(id, shoes);
        id++;

        foreach (mdl_Shop_Item item in getOfflineShopItemsOfType(SHOP_ITEM_TYPE.SIT_BALL))
        {

            // Practice balls get STROKER unless the name also contains CRANKER. Their spin values
            // are left as the constructor and BuyItem set them.
            if (item.itm_name.ToUpper().Contains("PRACTICE"))
            {
                SpinType sp = SpinType.STROKER;
                if (item.itm_name.ToUpper().Contains("CRANKER")) sp = SpinType.CRANKER;
                mdl_Item_Ball ball;
                ball = new mdl_Item_Ball(sp);
                ball.BuyItem(item);
                // A REFERENCE ball is not marked equipped and sits outside the counted keys, so it
                // is reachable only through getItem with REFERENCE_BALL_ID in TRAIN mode. A second
                // REFERENCE ball in the data would make Add throw, because the key is fixed.
                if (!item.itm_name.ToUpper().Contains("REFERENCE"))
                {
                    ball.isEquip = true;
                    offlineItemsPractice.Add(id, ball);
                    id++;
                }
                else
                {
                    offlineItemsPractice.Add(REFERENCE_BALL_ID, ball);
                }
            }

        }

    }

    /// <summary>
    /// Returns the first style item in the player's inventory whose spinType matches, in dictionary
    /// enumeration order. When none matches it logs the spin type and returns null, so callers must
    /// check for null.
    /// </summary>
    internal static mdl_Item_Style getInventaryStyle(SpinType spinType)
	 {
        foreach (KeyValuePair<int, mdl_Item> i in ItemManager.player_inventory.item_list)
         {
             if (i.Value.item_type == SHOP_ITEM_TYPE.SIT_STYLE)
             {
                 var slytle = (mdl_Item_Style)i.Value;
                 if (slytle.spinType == spinType)
                 {
                     return slytle;
                 }

             }
         }
         Debug.Log("Style not found in inventary  !!! " + spinType);
         return null;
     }

    /// <summary>
    /// Starts from the player's inventory, and only TUTORIAL swaps in the offline inventory. The
    /// FUN/NONE sub-mode switch leaves dict as it is, so here FUN reads the player's inventory in
    /// every sub-mode. Returns an empty list when nothing matches.
    /// </summary>
    internal static List<mdl_Item> getItemsOfType(SHOP_ITEM_TYPE type)
    {
        var dict = ItemManager.player_inventory.item_list;

        switch (GameParams.getGameMode())
        {
            case GameModes.TUTORIAL:
                dict = offlineItemsInventary;
                break;

            case GameModes.FUN:
            case GameModes.NONE:
                switch (GameParams.getGameSubMode())
                {
                    case GameSubMode.MODE1:
                        break;

                    case GameSubMode.MODE2:
                        break;
                }
                break;
        }

        var items = new List<mdl_Item>();
        foreach (KeyValuePair<int, mdl_Item> i in dict)
        {
            if (i.Value.item_type == type)
            {
                items.Add(i.Value);
            }
        }
        return items;
        
    }

    internal static List<mdl_Shop_Item> getShopStyles()
    {       
        // The false argument is passed to ConfigManager as it stands. This method only forwards
        // the call.
        return ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_STYLE, false);
    }

    /// <summary>
    /// Returns null when selectedBallID resolves to nothing in the current mode. The direct cast
    /// throws if the key holds an item that is not a ball.
    /// </summary>
    static public mdl_Item_Ball getCurrentBall()
    {
        return (mdl_Item_Ball)getItem(selectedBallID);
    }

	static public Dictionary<int, mdl_Item> getBallsOnReturner() {
        return getBallsOnReturner(GameParams.getGameMode(), GameParams.getGameSubMode());
	}

	/// <summary>
	/// Returns the equipped balls that may be offered in the given mode, keyed by their inventory
	/// keys so a chosen key can go straight to getItem. Outside TUTORIAL's try-release step,
	/// tutorial play leaves out the ball whose shop id is 11. TRAIN uses the player's inventory
	/// when it holds anything and the practice set otherwise. FUN/NONE with another sub-mode, and
	/// any other mode, return null, so callers must handle that as well as an empty result.
	/// </summary>
	static public Dictionary<int, mdl_Item> getBallsOnReturner(GameModes mode, GameSubMode sub)
    {

        switch (mode)
        {
            case GameModes.TUTORIAL:
                if (sub == GameSubMode.TUTORIAL_TRYRELEASE)
                {
                    return getBallsOnReturner(offlineItemsInventary);
                }
                else
                {
                    return getBallsOnReturner(offlineItemsInventary, 11); // 11 is the Stroker ball in the Tutorial game.
                }

            case GameModes.FUN:
            case GameModes.NONE:
                switch (sub)
                {
                    case GameSubMode.MODE1:
                        return getBallsOnReturner(offlineItemsInventary);

                    case GameSubMode.MODE2:
                        return getBallsOnReturner(ItemManager.player_inventory.item_list) ;

                }
                break;

			case GameModes.COMPETE:
			case GameModes.HOTSPLITS:
            return getBallsOnReturner(ItemManager.player_inventory.item_list);

            case GameModes.TRAIN:
                if (ItemManager.player_inventory.item_list != null && ItemManager.player_inventory.item_list.Count > 0)
                {
                    return getBallsOnReturner(ItemManager.player_inventory.item_list);
                }
                else
                {
                    return getBallsOnReturner(offlineItemsPractice);
                }

        }

		return null;
    }

	/// <summary>
	/// Builds a new dictionary and leaves the source untouched. The default excludeID of -1 means
	/// nothing is excluded, so an item whose item_id is -1 can never be filtered out. Entries that
	/// are not balls are skipped before the cast, which keeps the cast safe.
	/// </summary>
	static private Dictionary<int, mdl_Item> getBallsOnReturner(Dictionary<int, mdl_Item> inventary, int excludeID = -1)
    {
        var returner = new Dictionary<int, mdl_Item>();
        foreach (KeyValuePair<int, mdl_Item> i in inventary)
        {
            if (i.Value.item_type == SHOP_ITEM_TYPE.SIT_BALL)
            {
                var item = ((mdl_Item_Ball)i.Value);
                if (item.item_type == SHOP_ITEM_TYPE.SIT_BALL && item.isEquip)
                {
                   if (excludeID == -1 || item.item_id != excludeID)
                    {
                        returner.Add(i.Key, i.Value);
                    }
                }
                continue;
            }
        }

        return returner;

    }

    /// <summary>
    /// Filters offlineItems by i_type and keeps that dictionary's enumeration order. The
    /// constructor's [0] and [1] picks depend on this order.
    /// </summary>
    static private List<mdl_Shop_Item> getOfflineShopItemsOfType(SHOP_ITEM_TYPE type)
    {
        var items = new List<mdl_Shop_Item>();
        foreach (KeyValuePair<int, mdl_Shop_Item> i in offlineItems)
        {
            if (i.Value.i_type == type)
            {
                items.Add(i.Value);
            }
        }
        return items;
    }

    /// <summary>
    /// Keeps the source keys, so callers such as getCurrentShoesID can return the inventory key
    /// rather than the shop item id.
    /// </summary>
    static private Dictionary<int, mdl_Item> getOfflineItemsOfType(SHOP_ITEM_TYPE type, Dictionary<int, mdl_Item> itemsDict)
    {
        var items = new Dictionary<int, mdl_Item>();
        foreach (KeyValuePair<int, mdl_Item> i in itemsDict)
        {
            if (i.Value.item_type == type)
            {
                items.Add(i.Key, i.Value);
                continue;
            }
        }
        return items;
    }

    static public mdl_Item_Shoes getCurrentShoes()
    {
        return getCurrentShoes(GameParams.getGameMode());
    }

    static public mdl_Item_Pins getCurrentPins()
    {
        return getCurrentPins(GameParams.getGameMode());
    }

    /// <summary>
    /// Same as getCurrentGlove with the current mode.
    /// </summary>
    static public mdl_Item_Gloves getCurrenGlove()
    {
        return getCurrentGlove(GameParams.getGameMode());
    }

	/// <summary>
	/// In every branch the first equipped pins found is returned, in dictionary order. In the
	/// offline inventory that is the pins at key 2, built from the first pins shop item. TRAIN
	/// returns null on purpose, and so does any mode not listed. FUN/NONE use the player's pins
	/// only in MODE2, and fall back to the offline set for MODE1 and every other sub-mode.
	/// </summary>
	static public mdl_Item_Pins getCurrentPins(GameModes mode)
    {
        switch (mode)
        {
            case GameModes.TUTORIAL:
                var item = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_PINS, offlineItemsInventary);
                foreach (KeyValuePair<int, mdl_Item> i in item)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Pins)i.Value;

                }
                break;

            case GameModes.FUN:
            case GameModes.NONE:
                switch (GameParams.getGameSubMode())
                {
                    case GameSubMode.MODE1:
                        var dictOffline = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_PINS, offlineItemsInventary);
                        foreach (KeyValuePair<int, mdl_Item> i in dictOffline)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Pins)i.Value;

                        }
                        break;

                    case GameSubMode.MODE2:

                        var dict = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_PINS);
                        foreach (KeyValuePair<int, mdl_Item> i in dict)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Pins)i.Value;

                        }
                        break;

                    default:
                        var defaultOffline = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_PINS, offlineItemsInventary);
                        foreach (KeyValuePair<int, mdl_Item> i in defaultOffline)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Pins)i.Value;

                        }
                        break;

                }
                break;


			case GameModes.COMPETE:
			case GameModes.HOTSPLITS:
                var dictServer = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_PINS);
                foreach (KeyValuePair<int, mdl_Item> i in dictServer)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Pins)i.Value;

                }
                break;

            case GameModes.TRAIN:
                return null;


        }

        return null;


    }

	/// <summary>
	/// Unlike pins and shoes, TUTORIAL reads gloves from the player's inventory. TRAIN shares the
	/// FUN/NONE branch, so its source depends on the sub-mode: MODE2 uses the player's inventory
	/// and anything else uses the offline set. Returns null when no equipped glove is found.
	/// </summary>
	static public mdl_Item_Gloves getCurrentGlove(GameModes mode)
	{
		switch (mode)
		{
			case GameModes.TUTORIAL:
				var itemsTutorial = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES);
				
				foreach (KeyValuePair<int, mdl_Item> i in itemsTutorial)
				{
					if (i.Value.isEquip)
						return (mdl_Item_Gloves)i.Value;

				}
				break;

			case GameModes.FUN:
			case GameModes.TRAIN:
			case GameModes.NONE:
				switch (GameParams.getGameSubMode())
				{
					case GameSubMode.MODE1:
						var itemsOffline = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES, offlineItemsInventary);
						foreach (KeyValuePair<int, mdl_Item> i in itemsOffline)
						{
							if (i.Value.isEquip)
								return (mdl_Item_Gloves)i.Value;

						}
						break;

					case GameSubMode.MODE2:

						var items = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES);
						foreach (KeyValuePair<int, mdl_Item> i in items)
						{
							if (i.Value.isEquip)
								return (mdl_Item_Gloves)i.Value;

						}
						break;

					default:
						var offlineDefaultItems = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES, offlineItemsInventary);
						foreach (KeyValuePair<int, mdl_Item> i in offlineDefaultItems)
						{
							if (i.Value.isEquip)
								return (mdl_Item_Gloves)i.Value;
						}
						break;
				}
				break;


			case GameModes.COMPETE:
			case GameModes.HOTSPLITS:
				var itemsFunOrServer = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_GLOVES);
				foreach (KeyValuePair<int, mdl_Item> i in itemsFunOrServer)
				{
					if (i.Value.isEquip)
						return (mdl_Item_Gloves)i.Value;

				}
				break;



		}

		return null;


	}


	/// <summary>
	/// TUTORIAL reads shoes from the player's inventory here, while getCurrentShoesID reads the
	/// offline set in TUTORIAL, so the two can refer to different items. TRAIN tries the player's
	/// equipped shoes first, then the practice shoes at key 1, which the constructor marks as
	/// equipped.
	/// </summary>
	static public mdl_Item_Shoes getCurrentShoes(GameModes mode)
    {
        switch (mode)
        {
            case GameModes.TUTORIAL:
                var item1 = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                foreach (KeyValuePair<int, mdl_Item> i in item1)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Shoes)i.Value;

                }
                break;

            case GameModes.FUN:
            case GameModes.NONE:
                switch (GameParams.getGameSubMode())
                {
                    case GameSubMode.MODE1:
                        var shoe = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsInventary);
                        foreach (KeyValuePair<int, mdl_Item> i in shoe)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Shoes)i.Value;

                        }
                        break;

                    case GameSubMode.MODE2:

                        var dict = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                        foreach (KeyValuePair<int, mdl_Item> i in dict)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Shoes)i.Value;

                        }
                        break;

                    default:
                        var defaultShoe = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsInventary);
                        foreach (KeyValuePair<int, mdl_Item> i in defaultShoe)
                        {
                            if (i.Value.isEquip)
                                return (mdl_Item_Shoes)i.Value;

                        }
                        break;
                }
                break;


			case GameModes.COMPETE:
			case GameModes.HOTSPLITS:
                var itemFun = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                foreach (KeyValuePair<int, mdl_Item> i in itemFun)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Shoes)i.Value;

                }
                break;

            case GameModes.TRAIN:

                var itemServer = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                foreach (KeyValuePair<int, mdl_Item> i in itemServer)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Shoes)i.Value;

                }

                var itemPractice = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsPractice);
                foreach (KeyValuePair<int, mdl_Item> i in itemPractice)
                {
                    if (i.Value.isEquip)
                        return (mdl_Item_Shoes)i.Value;

                }


                break;


        }

        return null;


    }

    static public int getCurrentShoesID()
    {
        return getCurrentShoesID(GameParams.getGameMode());
    }

	/// <summary>
	/// Returns the dictionary key of the equipped shoes, not the shop item id, or -1 when none is
	/// found. FUN/NONE ignore the sub-mode and always read the offline set. Each entry is cast to
	/// mdl_Item_Shoes before isEquip is read, so a shoes-typed entry of another class would throw.
	/// </summary>
	static public int getCurrentShoesID(GameModes mode)
    {
        switch (mode)
        {
            case GameModes.TUTORIAL:
                var tutoOfflineItems = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsInventary);
                foreach (KeyValuePair<int, mdl_Item> i in tutoOfflineItems)
                {
                    var shoes = (mdl_Item_Shoes)i.Value;
                    if (shoes.isEquip)
                        return i.Key;

                }
                break;

            case GameModes.FUN:
            case GameModes.NONE:
                var allOfflineItems = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsInventary);
                foreach (KeyValuePair<int, mdl_Item> i in allOfflineItems)
                {
                    var shoes = (mdl_Item_Shoes)i.Value;
                    if (shoes.isEquip)
                        return i.Key;

                }
                break;


			case GameModes.COMPETE:
			case GameModes.HOTSPLITS:
                var itemFun = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                foreach (KeyValuePair<int, mdl_Item> i in itemFun)
                {
                    var shoes = (mdl_Item_Shoes)i.Value;
                    if (shoes.isEquip)
                        return i.Key;

                }
                break;
            case GameModes.TRAIN:

                var item4 = ItemManager.player_inventory.getItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES);
                foreach (KeyValuePair<int, mdl_Item> i in item4)
                {
                    var shoes = (mdl_Item_Shoes)i.Value;
                    if (shoes.isEquip)
                        return i.Key;

                }

                var item5 = getOfflineItemsOfType(SHOP_ITEM_TYPE.SIT_SHOES, offlineItemsPractice);
                foreach (KeyValuePair<int, mdl_Item> i in item5)
                {
                    var shoes = (mdl_Item_Shoes)i.Value;
                    if (shoes.isEquip)
                        return i.Key;

                }

                break;


        }
        return -1;

    }

    /// <summary>
    /// Null in gives null out. Otherwise the item's item_id is resolved through getShopItemById for
    /// the current mode and sub-mode.
    /// </summary>
    static public mdl_Shop_Item getShopItem(mdl_Item itm)
    {
        if (itm != null)
        {
            return getShopItemById(itm.item_id);
        }
        return null;
    }

    /// <summary>
    /// The result is never below 5. It is the largest rackSpotsCount among the rack-spot items
    /// visible in the current mode (through getItemsOfType), if that beats 5. Items with counts 3
    /// and 8 give 8. A single item with count 3 gives 5. Entries that are not mdl_Item_RackSpot are
    /// skipped by the as-cast.
    /// </summary>
    public static int GetAvailableRackspotSlotCount()
    {
        int forcedRackspotSlotCount = 5;
        List<mdl_Item> rackspotItems = getItemsOfType(SHOP_ITEM_TYPE.SIT_RACKSPOT);
        if (rackspotItems.Count > 0)
        {
            int count = rackspotItems.Count;
            for (int i = 0; i < count; i++)
            {
                var rackspotItem = rackspotItems[i] as mdl_Item_RackSpot;
                if (rackspotItem != null)
                {
                    if (rackspotItem.rackSpotsCount > forcedRackspotSlotCount)
                        forcedRackspotSlotCount = (int)rackspotItem.rackSpotsCount;
                }
            }
        }
        return forcedRackspotSlotCount;
    }

	static public mdl_Item getItem(int id) {
		return getItem (id, GameParams.getGameMode(), GameParams.getGameSubMode());
	}

	static public List<mdl_Item> getItemShop(int shopId) {
		return getItemShop(shopId, GameParams.getGameMode());
	}

	/// <summary>
	/// The mode argument is not read. The search always covers the player's inventory and returns
	/// every entry whose item_id matches, so several owned copies of one shop item come back
	/// together. The list is empty when there are none.
	/// </summary>
	static public List<mdl_Item> getItemShop(int id, GameModes mode) {
		List<mdl_Item> returnedlist = new List<mdl_Item> ();
		Dictionary<int, mdl_Item> mdlItemlist = ItemManager.player_inventory.item_list;
		foreach (KeyValuePair<int, mdl_Item> i in mdlItemlist) {
			if (i.Value.item_id == id) {
				returnedlist.Add(i.Value);
			}
		}
		return returnedlist;
	}

	/// <summary>
	/// Looks up an inventory key. Custom balls win in every mode, then the mode picks the
	/// dictionary. FUN/NONE with a sub-mode other than MODE1 or MODE2 falls through to null. TRAIN
	/// checks the player's inventory before the practice set, so a player key equal to a practice
	/// key hides the practice item.
	/// </summary>
	static public mdl_Item getItem(int id, GameModes mode, GameSubMode sub)
    {

        if (customballsitem.ContainsKey(id))
        {
            return customballsitem[id];

        }

        switch (mode)
        {
            case GameModes.TUTORIAL:
                if (offlineItemsInventary.ContainsKey(id))
                {
                    return offlineItemsInventary[id];
                }
                return null;

            case GameModes.FUN:
            case GameModes.NONE:
                switch (sub)
                {
                    case GameSubMode.MODE1:
                        if (offlineItemsInventary.ContainsKey(id))
                        {
                            return offlineItemsInventary[id];
                        }
                        return null;

                    case GameSubMode.MODE2:
                        if (ItemManager.player_inventory.item_list.ContainsKey(id))
                        {
                            return ItemManager.player_inventory.item_list[id];
                        }
                        return null;
                   
                }
                break;

            case GameModes.COMPETE:
            case GameModes.HOTSPLITS:
                if (ItemManager.player_inventory.item_list.ContainsKey(id))
                {
                    return ItemManager.player_inventory.item_list[id];
                }
                else
                {
					return null;
                }

            case GameModes.TRAIN:

                if (ItemManager.player_inventory.item_list.ContainsKey(id))
                {
                    return ItemManager.player_inventory.item_list[id];
                }
                if (offlineItemsPractice.ContainsKey(id))
                {
                    return offlineItemsPractice[id];
                }
                return null;

        }

        return null;

    }

	static public mdl_Shop_Item getShopItemById(int id)
	{
		return getShopItemById (id, GameParams.getGameMode(), GameParams.getGameSubMode());
	}

	/// <summary>
	/// Looks up a shop item id, with custom balls first. TUTORIAL and FUN MODE1 use only the
	/// bundled offlineItems. FUN MODE2, COMPETE and HOTSPLITS use only ConfigManager. TRAIN tries
	/// ConfigManager and falls back to offlineItems when it returns null, which keeps practice
	/// balls resolvable. Unhandled combinations return null.
	/// </summary>
	static public mdl_Shop_Item getShopItemById(int id, GameModes mode, GameSubMode sub)
    {

        if (customballsshop.ContainsKey(id))
        {

            return customballsshop[id];

        }
      
        switch (mode)
        {
            case GameModes.TUTORIAL:
                {
                    if (offlineItems.ContainsKey(id))
                    {
                        return offlineItems[id];
                    }
                    return null;
                }

            case GameModes.FUN:
            case GameModes.NONE:
                switch (sub)
                {
                    case GameSubMode.MODE1:
                        if (offlineItems.ContainsKey(id))
                        {
                            return offlineItems[id];
                        }
                        return null;

                    case GameSubMode.MODE2:
                        {
                            return ConfigManager.getShopItemById(id);
                        }

                }
                break;

            case GameModes.COMPETE:
            case GameModes.HOTSPLITS:
                return ConfigManager.getShopItemById(id);

            case GameModes.TRAIN:
                var item = ConfigManager.getShopItemById(id);
                if (item != null)
                {
                    return item;
                }
                if (offlineItems.ContainsKey(id))
                {
                    return offlineItems[id];
                }
                return null;
        }

        return null;

    }

}
