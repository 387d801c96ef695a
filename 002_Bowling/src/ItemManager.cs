/*
 * Sends inventory, shop, purchase, service and release requests to the server and applies the
 * server's replies to one shared player_inventory. Each request method builds a dictionary keyed
 * by small byte numbers, with key 1 naming the operation, and passes it to Connector.Sender. The
 * _Returned_ methods receive reply data, deserialize it with FastSerialize, update
 * player_inventory and raise the matching static event. Replies handled by _Returned_Inventar are
 * saved to PlayerPrefs, which LoadInvFromPrefs can read back. Release changes made before
 * authorization are cached through QueryCasher and submitted once a full inventory load arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FSerialize;
using Models;
using Managers;
using UnityEngine;
using Common;
using Utils;

public class ItemManager
{
    /// <summary>
    /// Принимает значение описывающее тип выполненой по шопингу траннзакции
    /// </summary>
    public static event ReturnedItemWorkMetod itemWorkMsg;
    public static event ReturnedServicesWorkMetod serviceWorkMsg;
    public static event ReturnedReleaseWorkMetod releaseAction;
    public static event ReturnedUpdateStyleMetod updateStyle;
    public static event ReturnedItemWorkPackMetod itemWorkPackWorkerBuy;
    public static event ReturnedItemWorkPackMetod itemWorkPackWorkerCheck;
    public static event ReturnedItemWorkPromoMetod itemWorkPromoWorkerResult;
    public static event Action<mdl_Item_Style,int> styleLevelChanged;
    public static event Action<ITEM_GET_TYPE> inventarLoad;
    public static event Action<List<mdl_Item>> inventaryUpdated;

    public static event Action<Dictionary<int, mdl_Item>> otherPlayerInventoryResiver;
    public static event Action<Dictionary<OfferType, mdl_Services>,int> otherPlayerServicesResiver;

    /// <summary>
    /// Sends only while connected and silently does nothing otherwise; the reply is handled by
    /// _Returned_Inventar with the same getType.
    /// </summary>
    public static void GetItem(ITEM_GET_TYPE getType)
    {
        if (Connector.IsConnected)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {
                {(byte) 1, ITEM_WORK.IW_GET},
                {(byte) 2, getType},
            };
            Connector.Sender(18, data, true);
        }
    }

    /// <summary>
    /// Key 3 carries the spin type and key 4 the cost type, the reverse of the parameter order.
    /// </summary>
    public static void BuyItemGameValute(int itemId, COST_TYPE ct, SpinType sp = SpinType.NONE)
    {
        if (!Connector.IsConnected) return;
        
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_BUY},
            {(byte) 2, itemId},
            {(byte) 3, sp},
            {(byte) 4, ct}
        };
        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Uses code 33, like CheckBuyPack and InformServerPackViewed. The key layout differs from
    /// BuyItemRealValute: here key 8 is clientTransId and key 9 is inv_id. _Returned_Pack_Worker
    /// forwards IW_BUY_PACK results to itemWorkPackWorkerBuy.
    /// </summary>
    public static void TryBuyPack(int itemId, int inv_id, string pIdentifier, string pTransactionReceipt, int pQuantity, Validation_Platform platform, bool isTestPayment, int clientTransId, int parent_inv_id = 0)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_BUY_PACK},
            {(byte) 2, itemId},
            {(byte) 3, pIdentifier},
            {(byte) 4, pTransactionReceipt},
            {(byte) 5, pQuantity},
            {(byte) 6, platform},
            {(byte) 7, isTestPayment},
            {(byte) 8, clientTransId},
            {(byte) 9, inv_id},
            {(byte) 10, parent_inv_id}
        };

        Connector.Sender(33, data, true);
    }

    /// <summary>
    /// Uses code 37. _Returned_Promo_Worker forwards IW_PROMO results, with the promo code, to
    /// itemWorkPromoWorkerResult.
    /// </summary>
    public static void TryMakePromo(string promo_code, int clientTransId)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_PROMO},
            {(byte) 2, promo_code},
            {(byte) 3, clientTransId}
        };

        Connector.Sender(37, data, true);
    }

    public static void InformServerPackViewed(int inv_id)
    {
        if (!Connector.IsConnected) return;
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_PACK_VIEWED},
            {(byte) 2, inv_id}
        };

        Connector.Sender(33, data, true);
    }

    /// <summary>
    /// _Returned_Pack_Worker forwards IW_CHECK_PACK results to itemWorkPackWorkerCheck.
    /// </summary>
    public static void CheckBuyPack(int itemId, int inv_id)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            { (byte)1, ITEM_WORK.IW_CHECK_PACK },
            { (byte)2, itemId },
            { (byte)3, inv_id }
        };

        Connector.Sender(33, data, true);
    }

    /// <summary>
    /// Uses code 18, like the game-currency purchase. The spin type sits at key 8 and clientTransId
    /// at key 9, and the signature defaults to an empty string.
    /// </summary>
    public static void BuyItemRealValute(int itemId, string pIdentifier, string pTransactionReceipt, int pQuantity, Validation_Platform platform, bool isTestPayment, int clientTransId, SpinType sp = SpinType.NONE, string signature = "")
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_BUY_REAL},
            {(byte) 2, itemId},
            {(byte) 3, pIdentifier},
            {(byte) 4, pTransactionReceipt},
            {(byte) 5, pQuantity},
            {(byte) 6, platform},
            {(byte) 7, isTestPayment},
            {(byte) 8, sp},
            {(byte) 9, clientTransId},
            {(byte) 10, signature}
        };

        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Equip and unequip address an inventory entry id, not a shop item id.
    /// </summary>
    public static void EquipItem(int invId)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_EQIP},
            {(byte) 2, invId},
        };
        Connector.Sender(18, data, true);
    }

    public static void PullOffItem(int invId)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_DEEQIP},
            {(byte) 2, invId}
        };
        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Sell and DeffItem both send the item id at key 2 and the inventory id at key 3.
    /// </summary>
    public static void SellItem(int itemId, int invId)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_CELL},
            {(byte) 2, itemId},
            {(byte) 3, invId}
        };
        Connector.Sender(18, data, true);
    }

    public static void DeffItem(int itemId, int invId)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_DEFF},
            {(byte) 2, itemId},
            {(byte) 3, invId}
        };
        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Takes a shop item id rather than an inventory id.
    /// </summary>
    public static void GetFreeItem(int shopItemId, SpinType sp = SpinType.NONE)
    {
        if (!Connector.IsConnected) return;

        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_GET_FREE_ITEM},
            {(byte) 2, shopItemId},
            {(byte) 3, sp}
        };
        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Only sends the values; unlike ApplyReleaseToBall, it changes no local item.
    /// </summary>
    public static void ApplyReleaseToPreset(int inv_id, float axisTilt, float axisRotation, float RPM)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_PRESET},
            {(byte) 2, inv_id},
            {(byte) 3, axisTilt},
            {(byte) 4, axisRotation},
            {(byte) 5, RPM}
        };
        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Writes the release values into the local ball first, so readers of player_inventory see them
    /// at once. It then sends them with IW_STYLE when the player is authorized, or hands the ball
    /// to QueryCasher under QUERY_TYPE.RELEASE otherwise.
    /// </summary>
    public static void ApplyReleaseToBall(int inv_id, float axisTilt, float axisRotation, float RPM, SpinType st = SpinType.NONE)
    {
        mdl_Item item = player_inventory.GetItemInInventary(inv_id);
        if (item != null)
        {
            // The entry must be a mdl_Item_Ball; any other item type makes this cast throw
            // InvalidCastException.
            mdl_Item_Ball style = (mdl_Item_Ball)item;

            style.axisTilt = axisTilt;
            style.axisRotation = axisRotation;
            style.RPM = RPM;
            style.spinType = st;

            if (PlayerManager.isPlayerAuthorized)
            {
                Dictionary<byte, object> data = new Dictionary<byte, object>
                {
                    {(byte) 1, ITEM_WORK.IW_STYLE},
                    {(byte) 2, inv_id},
                    {(byte) 3, axisTilt},
                    {(byte) 4, axisRotation},
                    {(byte) 5, RPM},
                    {(byte) 6, st}
                };

                Connector.Sender(18, data, true);
            }
            else
            {
                // Cached queries are submitted by _Returned_Inventar after an IGT_GET_ALL load has
                // replaced the inventory.
                QueryCasher.cashItem(style, QUERY_TYPE.RELEASE);
            }
            
        }
        else
        {
            // A missing inventory id changes nothing and sends nothing.
            Debug.LogError($"No item in inventary {inv_id}");
        }
    }

    public static void ApplyCleaningRecoverServiceToItem(int inv_id, ServiceType st)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_SERVICE_USE_Cleaning_Recover},
            {(byte) 2, inv_id},
            {(byte) 3, st}
        };

        Connector.Sender(18, data, true);
    }

    public static void RepairBall(int inv_id)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_REPAIR},
            {(byte) 2, inv_id}
        };

        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Tells the server a wear amount for one entry. checkInventaryItemWear uses it to report
    /// condition differences it finds in freshly loaded data.
    /// </summary>
    public static void CustomWearOf(int inv_id, int wear_amount)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_WEAR_ITEM_CUSTOM},
            {(byte) 2, inv_id},
            {(byte) 3, wear_amount}
        };

        Connector.Sender(18, data, true);
    }

    /// <summary>
    /// Vector3 is sent as an "x;y;z" string, so the server must split on ';'. The float text
    /// uses the invariant culture's decimal separator.
    /// </summary>
    public static void ApplyDrillingServiceToItem(int inv_id, Vector3 drl,SpinType st)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_SERVICE_USE_Drilling},
            {(byte) 2, inv_id},
            {(byte) 3, st},
            {(byte) 4, Utils_FastToString.GetStrFromVector3(drl)}
        };

        Connector.Sender(18, data, true);
    }

    public static void ApplyResurfacingServiceToItem(int inv_id, ServiceType st, Polishing pl)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_SERVICE_USE_Resurfacing},
            {(byte) 2, inv_id},
            {(byte) 3, st},
            {(byte) 4, pl}
        };

        Connector.Sender(18, data, true);
    }
    
    /// <summary>
    /// Both vectors use the same string format as in ApplyDrillingServiceToItem, with argz at key 4
    /// and argy at key 5.
    /// </summary>
    public static void ApplyReleaseTuningServiceToItem(int inv_id,Vector3 argz,Vector3 argy, SpinType st)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 1, ITEM_WORK.IW_SERVICE_USE_ReleaseTuning},
            {(byte) 2, inv_id},
            {(byte) 3, st},
            {(byte) 4, Utils_FastToString.GetStrFromVector3(argz)},
            {(byte) 5, Utils_FastToString.GetStrFromVector3(argy)}
        };

        Connector.Sender(18, data, true);
    }


    //util things
    public static void _Returned_Inventar(ITEM_GET_TYPE getType, byte[] itemDate, byte[] serviceDate)
    {
        // Applies an inventory reply according to getType. It then always saves to PlayerPrefs and
        // raises inventarLoad, even for a getType that matches no case and changed nothing.
        Dictionary<int, mdl_Item> item_full_list;
        List<mdl_Item> updated_items = new List<mdl_Item>();


        switch (getType)
        {
            case ITEM_GET_TYPE.IGT_GET_ALL:
                item_full_list = FastSerialize.DeSerializeDict<int, mdl_Item>(itemDate);

                // Must run before the assignment below, because it compares the new items with the
                // ones still in player_inventory.item_list.
                checkInventaryItemWear(item_full_list);

                player_inventory.item_list =item_full_list;
                // Services come from the separate serviceDate payload, not from itemDate.
                player_inventory.services =FastSerialize.DeSerializeDict<OfferType, mdl_Services>(serviceDate);

                // Runs after item_list and services are replaced, so cached release changes are
                // submitted against the freshly loaded inventory.
                QueryCasher.submitCashed();
                break;

            case ITEM_GET_TYPE.IGT_GET_ITEM:
                item_full_list = FastSerialize.DeSerializeDict<int, mdl_Item>(itemDate);
                checkInventaryItemWear(item_full_list);
                updated_items = new List<mdl_Item>();
                // Collects entries whose key is not yet in the current list. With old keys {1, 2}
                // and new keys {1, 2, 5}, updated_items ends up holding only item 5. Keys present
                // before but absent now are dropped by the replace below.
                foreach (var item in item_full_list)
                {
                    if (!player_inventory.item_list.ContainsKey(item.Key))
                        updated_items.Add(item.Value);
                }

                player_inventory.item_list = item_full_list;
                break;

            case ITEM_GET_TYPE.IGT_GET_SERVICE:
                // Only services are replaced; item_list keeps its current content.
                player_inventory.services = FastSerialize.DeSerializeDict<OfferType, mdl_Services>(serviceDate);
                break;
        }

        SaveInvToPrefs();
        if (inventarLoad!=null)
        {
            inventarLoad(getType);
        }
    }

    /// <summary>
    /// For each ball present both in the new data and in the current inventory, reports a condition
    /// increase to the server. Example: an old conditionCurrent of 80 and a new one of 95 sends
    /// CustomWearOf(key, 15); the int cast drops any fraction. A new key, a non-ball, or an equal
    /// or lower condition sends nothing.
    /// </summary>
    private static void checkInventaryItemWear(Dictionary<int, mdl_Item> itemLst)
    {
        foreach (var item in itemLst)
        {
            if (item.Value is mdl_Item_Ball && player_inventory.item_list.ContainsKey(item.Key))
            {
                mdl_Item_Ball new_ball = (mdl_Item_Ball)item.Value;
                mdl_Item_Ball old_ball = (mdl_Item_Ball)player_inventory.item_list[item.Key];
                if (old_ball.conditionCurrent < new_ball.conditionCurrent)
                    CustomWearOf(item.Key, (int)(new_ball.conditionCurrent - old_ball.conditionCurrent));
            }
        }
    }

    /// <summary>
    /// Forwards only opType, invId and transId, in that order; workType is not passed on, and with
    /// no handlers the reply is dropped.
    /// </summary>
    public static void _Returned_Msg(Buy_Item_Type workType, int invId, TRANS_ERROR_TYPE opType,int transId)
    {
        if (itemWorkMsg != null)
        {
            itemWorkMsg(opType,invId,transId);
        }
    }

    /// <summary>
    /// workType is not forwarded; handlers receive opType first, then the service type.
    /// </summary>
    public static void _Returned_ServicesMsg(Buy_Item_Type workType, ServiceType st, TRANS_ERROR_TYPE opType)
    {
        if (serviceWorkMsg != null)
        {
            serviceWorkMsg(opType, st);
        }
    }

    public static void _Returned_ReleaseAction(ServiceType st, TRANS_ERROR_TYPE opType)
    {
        if (releaseAction != null)
        {
            releaseAction(opType, st);
        }
    }

    /// <summary>
    /// Routes by workType. IW_BUY_PACK goes to the buy event with the caller's user_trans_id,
    /// IW_CHECK_PACK goes to the check event with -1 in its place, and any other workType is
    /// ignored.
    /// </summary>
    public static void _Returned_Pack_Worker(ITEM_WORK workType, TRANS_ERROR_TYPE opType, int item_id, int user_trans_id = -1)
    {
        if (workType == ITEM_WORK.IW_BUY_PACK)
        {
            if (itemWorkPackWorkerBuy != null)
            {
                itemWorkPackWorkerBuy(workType, opType, item_id, user_trans_id);
            }
        }
        else if (workType == ITEM_WORK.IW_CHECK_PACK)
        {
            if (itemWorkPackWorkerCheck != null)
            {
                itemWorkPackWorkerCheck(workType, opType, item_id, -1);
            }
        }
    }

    /// <summary>
    /// Only IW_PROMO results are forwarded; other work types are dropped.
    /// </summary>
    public static void _Returned_Promo_Worker(ITEM_WORK workType, string promo_code, TRANS_ERROR_TYPE opType, int item_id, int user_trans_id = -1)
    {
        if (workType == ITEM_WORK.IW_PROMO)
        {
            if (itemWorkPromoWorkerResult != null)
            {
                itemWorkPromoWorkerResult(workType, promo_code, opType, item_id, user_trans_id);
            }
        }
    }

    /// <summary>
    /// Overwrites every progression and release field of the style item and raises
    /// styleLevelChanged only when the level differs. For example, level 3 updated to 4 fires it,
    /// while 4 updated to 4 does not. updateStyle fires in every case, even when inv_id is missing
    /// from the inventory.
    /// </summary>
    public static void _Returned_UpdateStyle(int cur_level, float cur_throw, float cur_throw_lvl, float next_throw_lvl,
    float axisTilt, float axisRotation, float rpm, int inv_id, bool isMax)
    {
        mdl_Item item = player_inventory.GetItemInInventary(inv_id);
        if (item != null)
        {
            // The entry must be a mdl_Item_Style; any other type makes this cast throw.
            mdl_Item_Style style = (mdl_Item_Style)item;

            // Captured before the overwrite so the change check below has the old level.
            var lastLvl = style.level;

            style.level = cur_level;
            style.cur_throw = cur_throw;
            style.cur_throw_lvl = cur_throw_lvl;
            style.next_throw_lvl = next_throw_lvl;
            style.axisTilt = axisTilt;
            style.axisRotation = axisRotation;
            style.RPM = rpm;
            style.isMax = isMax;

            if (style.level != lastLvl)
            {
                if (styleLevelChanged!=null)
                {
                    styleLevelChanged(style, cur_level);
                }
            }
        }
        else
        {
            Debug.LogError($"No item in inventary {inv_id}");
        }

        if (updateStyle != null)
        {
            updateStyle(inv_id, cur_level, cur_throw);
        }
    }

    /// <summary>
    /// Takes a comma-separated list of inventory ids: "12,40" applies WearOf(is_restore_flag) to
    /// entries 12 and 40. An empty string does nothing, and every token must parse as an int or
    /// int.Parse throws.
    /// </summary>
    public static void _Returned_ItemWear(string str,int is_restore_flag)
    {
        if (str == string.Empty)
            return;

        List<int> ids = str.Split(',').Select(int.Parse).ToList();
        foreach (int item_id in ids)
        {
            player_inventory.GetItemInInventary(item_id).WearOf(is_restore_flag);
        }
    }

    /// <summary>
    /// Applies a server-given wear amount to one entry and passes the restore flag through to the
    /// item.
    /// </summary>
    public static void _Returned_CustomItemWear(int item_id, int amount, int is_restore_flag)
    {
        player_inventory.GetItemInInventary(item_id).CustomWearOf(amount,is_restore_flag);
    }

    /// <summary>
    /// Applies one item change. The reply is deserialized as a service or as an ordinary item
    /// according to itemType, then added, replaced or removed according to workType. Services are
    /// keyed by service type and then action type, items by base_ide. Any exception inside, such as
    /// adding an item whose base_ide already exists, is caught and only logged, and nothing here
    /// saves to PlayerPrefs.
    /// </summary>
    public static void _Returned_OneItemWork(byte[] itemData, SHOP_ITEM_TYPE itemType, ItemActionType workType)
    {
        try
        {
            switch (itemType)
            {
                case SHOP_ITEM_TYPE.SIT_SERVICE:
                    mdl_Item_Service item_serv = FastSerialize.DeSerialize<mdl_Item_Service>(itemData) as mdl_Item_Service;

                    switch (workType)
                    {
                        case ItemActionType.AT_ADD:
                            player_inventory.services[item_serv.type].service.Add(item_serv.actionType,item_serv);
                            break;
                        case ItemActionType.AT_CHANGE:
                            player_inventory.services[item_serv.type][item_serv.actionType] = item_serv;
                            break;
                        case ItemActionType.AT_REMOVE:
                            player_inventory.services[item_serv.type].service.Remove(item_serv.actionType);
                            break;
                    }
                    break;
                case SHOP_ITEM_TYPE.SIT_SHOES:
                case SHOP_ITEM_TYPE.SIT_BALL:
                case SHOP_ITEM_TYPE.SIT_STYLE:
                case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                    mdl_Item item = FastSerialize.DeSerialize<mdl_Item>(itemData) as mdl_Item;

                    switch (workType)
                    {
                        case ItemActionType.AT_ADD:
                            List<mdl_Item> upd_items = new List<mdl_Item>();
                            upd_items.Add(item);
                            // The event is raised before the item goes into item_list, so handlers
                            // still see the list without it.
                            if (inventaryUpdated!=null)
                            {
                                inventaryUpdated(upd_items);
                            }

                            player_inventory.item_list.Add(item.base_ide, item);

                            break;
                        case ItemActionType.AT_CHANGE:
                            player_inventory.item_list[item.base_ide] = item;
                            break;
                        case ItemActionType.AT_REMOVE:
                            player_inventory.item_list.Remove(item.base_ide);
                            break;
                    }
                    break;
            }
        }
        catch
        {
            Debug.Log("ERROR RESOLVED ITEM");
        }
    }


    /// <summary>
    /// PlayerPrefs keys under which the item list and the services are cached as serialized
    /// strings.
    /// </summary>
    public static string cashed_item_list = "cashed_item_list";
    public static string cashed_services = "cashed_services";

    /// <summary>
    /// A missing or empty prefs value leaves the corresponding part of player_inventory as it is.
    /// </summary>
    public static void LoadInvFromPrefs()
    {
        string p = PlayerPrefs.GetString(cashed_item_list, string.Empty);
        if (!string.IsNullOrEmpty(p))
        {
            player_inventory.item_list = FastSerialize.DeSerializeDict<int, mdl_Item>(p);
        }

        p = PlayerPrefs.GetString(cashed_services, string.Empty);
        if (!string.IsNullOrEmpty(p))
        {
            player_inventory.services = FastSerialize.DeSerializeDict<OfferType, mdl_Services>(p);
        }
    }

    /// <summary>
    /// A null part is skipped, so its previously cached value stays in PlayerPrefs.
    /// </summary>
    public static void SaveInvToPrefs()
    {
        if (player_inventory.item_list != null)
        {
            PlayerPrefs.SetString(cashed_item_list, FastSerialize.SerializeToStr(player_inventory.item_list));
        }
        if (player_inventory.services != null)
        {
            PlayerPrefs.SetString(cashed_services, FastSerialize.SerializeToStr(player_inventory.services));
        }
    }

    /// <summary>
    /// The one inventory that the replies and the prefs load in this class write into; other
    /// players' data is never stored here.
    /// </summary>
    public static mdl_Inventory player_inventory = new mdl_Inventory();

    //================================ Other Players ================================
    public static void getOtherPlayerInventory(int player_id)
    {
        // Requests another player's inventory with code 32; the reply is handled by
        // _Returned_OtherPlayerInventory.
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            { (byte)1, GET_OTHER_PLAYER_DATA.GET_PLAYER_INVENTORY },
            { (byte)2, player_id }
        };

        Connector.Sender(32, data, true);
    }

    /// <summary>
    /// Null data gives handlers an empty dictionary. The result goes only to
    /// otherPlayerInventoryResiver and never touches player_inventory.
    /// </summary>
    public static void _Returned_OtherPlayerInventory(byte[] data)
    {
        Dictionary<int, mdl_Item> invt = new Dictionary<int, mdl_Item>();
        if (data != null)
        {
            // The as-cast yields null rather than throwing if the payload deserializes to another
            // type.
            invt = FastSerialize.DeSerialize<Dictionary<int, mdl_Item>>(data) as Dictionary<int, mdl_Item>;
        }

        if (otherPlayerInventoryResiver!=null)
        {
            otherPlayerInventoryResiver(invt);
        }
    }

    public static void getOtherPlayerServices(int player_id)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            { (byte)1, GET_OTHER_PLAYER_DATA.GET_PLATER_SERVICES },
            { (byte)2, player_id }
        };

        Connector.Sender(32, data, true);
    }
    
    /// <summary>
    /// Passes player_id along so handlers can tell whose services arrived; null data again yields
    /// an empty dictionary.
    /// </summary>
    public static void _Returned_OtherPlayerServices(byte[] data, int player_id)
    {
        Dictionary<OfferType, mdl_Services> srv = new Dictionary<OfferType, mdl_Services>();
        if (data != null)
        {
            srv = FastSerialize.DeSerialize<Dictionary<OfferType, mdl_Services>>(data) as Dictionary<OfferType, mdl_Services>;
        }

        if (otherPlayerServicesResiver!= null)
        {
            otherPlayerServicesResiver(srv, player_id);
        }
    }
}
