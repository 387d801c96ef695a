/*
 * Handles in-app purchases with real money through Unity Purchasing and purchases with game
 * currency through ItemManager. A completed store purchase is stored under a local incrementing id
 * in a list saved to CrossPrefs, and the whole list is then submitted to the server. ItemManager's
 * result callbacks remove the matching cached transaction by id and raise the events for a bought
 * item, missing money, too low a level or a fake request. ItemManagerOnEnable must run before any
 * purchase, because it creates or loads the cached list and subscribes to the callbacks.
 */
using System;
using System.Collections.Generic;
using FSerialize;
using UnityEngine;
using UnityEngine.Purchasing;
using Models;
using Common;

public class ItemBuyHelper : MonoBehaviour, IStoreListener
{

    public event Action<int> noMoney;
    public event Action<int> boughtProduct;
    public event Action<int> minLevel;
    public event Action<int> itemFakeRequest;

    public static ItemBuyHelper _instance;

    /// <summary>
    /// A store product paired with the local id that ties it to the server's reply.
    /// </summary>
    public class Transaction
    {
        public Product product;
        public int id;
    }


    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Store purchases not yet confirmed by the server; the list is saved on every change, so it is
    /// reloaded on the next start.
    /// </summary>
    public List<Transaction> products;//product - recipent

    /// <summary>
    /// The last local transaction id handed out; it is saved with the cache, so ids keep growing
    /// across restarts.
    /// </summary>
    public int lastID;
    const float purchaiseTimeoutReal = 10;
    const float purchaiseTimeout = 1f;
    /// <summary>
    /// True from the start of a store purchase until its success or failure callback; while it is
    /// set, further real-money purchases are ignored.
    /// </summary>
    private bool purchaisingReal = false;
    /// <summary>
    /// Starts at -10, so the first game-currency purchase passes the one-second throttle.
    /// </summary>
    private float lastPurchaiseTime = -10;
    private float lastPurchaiseTimeReal = -1f;

    public void InitializePurchasing(List<string> list)
    {

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every product id is registered as consumable, so the same product can be bought again.
        foreach (string product in list)
        {
            builder.AddProduct(product, ProductType.Consumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.

            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later through ProcessPurchase or OnPurchaseFailed, and both
                // clear purchaisingReal.
                m_StoreController.InitiatePurchase(product);
                purchaisingReal = true;
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.LogWarning("IStoreController OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogError(" IStoreController OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// The purchase is cached and saved before Complete is returned, so delivery to the server can
    /// be resent from the cache after the store stops redelivering it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        purchaisingReal = false;
        Debug.Log("Purchase!!!");
        cacheTransaction(args.purchasedProduct);
        submitCashedToServer();
        Processing._instance.Hide();
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Resubmits every cached transaction, not only the newest; a transaction whose product id maps
    /// to no shop item stays in the cache. For packs, the id is the base_ide of the first owned
    /// item of that shop item. When none is owned, the parent id comes from an owned complex pack
    /// whose contents include this item, and the last match wins.
    /// </summary>
    public void submitCashedToServer()
    {
        foreach (Transaction tr in products)
        {
            var shopItem = Managers.ConfigManager.GetShopItemByLink(tr.product.definition.id);
            if (shopItem != null)
            {
                Debug.Log(" tr.product.definition.id " + tr.product.definition.id + " tr.product.receipt" + tr.product.receipt);
                if (shopItem.i_type == SHOP_ITEM_TYPE.SIT_PACK)
                {
                    List<mdl_Item> itemsOfThisType = ClientItemManager.getItemShop(shopItem.itm_id);

                    int id = 0;
                    int _parentID = 0;
                    if (itemsOfThisType != null && itemsOfThisType.Count > 0)
                    {
                        id = itemsOfThisType[0].base_ide;
                    }
                    else
                    {
                        mdl_Item_Pack packType = new mdl_Item_Pack();
                        foreach (mdl_Item it in ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_PACK))
                        {
                            if (((mdl_Shop_Item_Pack)Managers.ConfigManager.getShopItemById(it.item_id)).subtype == PackType.COMPLEX)
                            {
                                if (((mdl_Shop_Item_Pack)Managers.ConfigManager.getShopItemById(it.item_id)).shop_item_id.Contains(shopItem.itm_id))
                                {
                                    packType = ((mdl_Item_Pack)it);
                                }
                            }
                        }
                        if (packType.base_ide != -1)
                        {
                            _parentID = packType.base_ide;
                        }
                        else
                        {
                            Debug.LogError("ERROR");
                        }

                        Debug.LogError("parentid " + _parentID);
                    }

                    ItemManager.TryBuyPack(shopItem.itm_id, id, tr.product.definition.id, tr.product.receipt, 1, Validation_Platform.OS_ANDROID, false, tr.id, _parentID);
                }
                else
                {
                    ItemManager.BuyItemRealValute(shopItem.itm_id, tr.product.definition.id, tr.product.receipt, 1, Validation_Platform.OS_ANDROID, false, tr.id, SpinType.NONE, string.Empty);
                }
            }
        }
    }

    public void saveCashedTransactions()
    {
        // The list and the id counter are saved together, so new ids after a reload can't collide
        // with cached ones.
        string serializedString = FastSerialize.SerializeToStr(products);
        CrossPrefs.SetString("iap_client_cach", serializedString);
        CrossPrefs.SetInt("iap_client_cach_id", lastID);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        purchaisingReal = false;
        Processing._instance.Hide();
    }

    /// <summary>
    /// The list is created before loading, so it stays empty and usable when nothing was cached.
    /// </summary>
    public void ItemManagerOnEnable()
    {
        _instance = this;
        ItemManager.itemWorkPackWorkerBuy += new ReturnedItemWorkPackMetod(ItemManager_itemWorkPackWorkerBuy);
        
        ItemManager.itemWorkMsg += new ReturnedItemWorkMetod(productOperation);

        products = new List<Transaction>();
        loadCashedTransactions();
    }

    public void logPurchaise(int inv_id)
    {
        ClientAnalitics.Instance.LogPurchase(inv_id);
    }

    /// <summary>
    /// Server reply for a pack purchase: the cached transaction is dropped whatever the outcome,
    /// and success raises boughtProduct and logs analytics.
    /// </summary>
    private void ItemManager_itemWorkPackWorkerBuy(ITEM_WORK iw, TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_id)
    {
        updateRecipentCash(user_trans_id);
        Debug.Log("Purchaised product " + inv_id + "Code " + op_type.ToString());
        if (op_type == TRANS_ERROR_TYPE.NO_ERROR)
        {
            if (boughtProduct != null)
                boughtProduct(inv_id);

            logPurchaise(inv_id);
        }
    }

    public void OnDisable()
    {
        ItemManager.itemWorkMsg -= new ReturnedItemWorkMetod(productOperation);
        ItemManager.itemWorkPackWorkerBuy -= new ReturnedItemWorkPackMetod(ItemManager_itemWorkPackWorkerBuy);
    }

    public void loadCashedTransactions()
    {
        string cachedListFromFile = CrossPrefs.GetString("iap_client_cach", string.Empty);
        // An empty string means nothing was saved; unreadable saved data is discarded and replaced
        // with an empty list.
        if (cachedListFromFile != string.Empty)
        {
            try
            {
                products = FastSerialize.DeSerializeList<Transaction>(cachedListFromFile);
            }
            catch (Exception)
            {
                products = new List<Transaction>();
            }
        }
        lastID = CrossPrefs.GetInt("iap_client_cach_id", 0);
    }



    /// <summary>
    /// Lets a game-currency purchase through at most once per second of real time: after a call at
    /// 5.0, a call at 5.6 is refused and one at 6.1 passes. A refused call does not move the
    /// timestamp.
    /// </summary>
    private bool checkLastPurchaiseTime()
    {
        if (Time.realtimeSinceStartup - lastPurchaiseTime > purchaiseTimeout)
        {
            lastPurchaiseTime = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }
    private bool checkLastPurchaiseTimeReal()
    {
        if (Time.realtimeSinceStartup - purchaiseTimeoutReal > lastPurchaiseTimeReal)
        {
            lastPurchaiseTimeReal = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Real-money items are bought through their store link, while free and game-currency items go
    /// to ItemManager; the Processing overlay is shown before either request.
    /// </summary>
    public void purchaiseItem(mdl_Shop_Item itm, COST_TYPE buyType, SpinType sp = SpinType.NONE)
    {
        Debug.Log("Purchaising product " + itm.itm_id);
        switch (buyType)
        {
            case COST_TYPE.CT_REAL:
                if (purchaisingReal == false)
                {
                    Processing._instance.Show();
                    Dictionary<TypeData, object> analyticData = new Dictionary<TypeData, object>();
                    analyticData.Add(TypeData.CC_BUY_ITEM, itm.itm_name);
                    InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, analyticData);
					Debug.Log("Purchaising product real item");
                    BuyProductID(itm.google_link);
                }
                break;
            case COST_TYPE.CT_FREE:
            case COST_TYPE.CT_GAME:
            case COST_TYPE.CT_GAME1:

                if (checkLastPurchaiseTime())
                {

                    Dictionary<TypeData, object> analyticData = new Dictionary<TypeData, object>();
                    analyticData.Add(TypeData.CC_BUY_ITEM, itm.itm_name);
                    InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, analyticData);

                    Processing._instance.Show();
                    purchaiseProductGame(itm, sp, buyType);
                }
                break;
        }

    }

    private void purchaiseProductGame(mdl_Shop_Item itm, SpinType sp, COST_TYPE ct)
    {
        ItemManager.BuyItemGameValute(itm.itm_id, ct, sp);
    }

    /// <summary>
    /// The reply's transaction id clears its cache entry. Cache ids start at 1 and only grow, so -1
    /// matches none, and it also skips the analytics log on success. Each error code raises its own
    /// event.
    /// </summary>
    private void productOperation(TRANS_ERROR_TYPE op_type, int id, int lstId)
    {
        updateRecipentCash(lstId);
        Debug.Log("Purchaised product " + id + "Code " + op_type.ToString());
        if (op_type == TRANS_ERROR_TYPE.NO_ERROR)
        {
            if (boughtProduct != null)
                boughtProduct(id);
            if (lstId != -1)
            {
                logPurchaise(id);
            }
        }

        if (op_type == TRANS_ERROR_TYPE.ERROR_MONEY)
            if (noMoney != null)
                noMoney(id);

        if (op_type == TRANS_ERROR_TYPE.ERROR_MIN_LEVEL)
            if (minLevel != null)
                minLevel(id);

        if (op_type == TRANS_ERROR_TYPE.TET_ERROR_BUY_CRACK)
            if (itemFakeRequest != null)
                itemFakeRequest(id);


    }

    /// <summary>
    /// The loop stops right after the removal, because the list can't be iterated further once it
    /// has changed. The cache is saved even when no entry matched.
    /// </summary>
    public void updateRecipentCash(int lstId)
    {
        foreach (Transaction tr in products)
        {
            if (tr.id == lstId)
            {
                products.Remove(tr);
                break;
            }

        }
        saveCashedTransactions();
    }

    /// <summary>
    /// The id is incremented before use, so the first transaction gets 1, and the cache is saved at
    /// once so the purchase is kept if the app closes before the server replies.
    /// </summary>
    public void cacheTransaction(Product transaction)
    {
        lastID++;
        products.Add(new Transaction() { product = transaction, id = lastID });
        saveCashedTransactions();
    }
}
