/*
 * Tests the real-money purchase path from the shop's buy popup through the store to server
 * validation, and the resend of a cached receipt after sign-in. Each test starts from a signed-in
 * game with StartShopping, reads captured requests with Sent and feeds server answers with Feed.
 * The store answers unpaid unless StandardPurchasingModule.TestAnswerPaid(true) is set, so the
 * first test switches it on for one click and turns it off again in a finally block. Pending
 * transactions are held in ItemBuyHelper._instance.products and in PlayerPrefs under
 * "iap_client_cach", and the tests expect both to be empty after the server's answer.
 */
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using Common;
using Models;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : SignedInGameTest
{
    /// <summary>
    /// A real-money coin item with store product id "coins.bag"; its cost_count_r of 2 is what the
    /// popup shows as "$ 2".
    /// </summary>
    static readonly mdl_Shop_Item Coins = new mdl_Shop_Item { itm_id = 201, itm_name = "Bag", i_type = SHOP_ITEM_TYPE.SIT_COINS, cost_type = COST_TYPE.CT_REAL, cost_count_r = 2, google_link = "coins.bag" };

    [Fact]
    public void RealMoneyBuyIsDeclinedByTheStoreThenAPaidOneIsCachedValidatedByTheServerAndCleared()
    {
        var popups = StartShopping(out var processing, Coins);
        var bought = new List<int>();
        // Collects every item id the helper reports as bought, so the end can check that 201 was
        // reported exactly once.
        ItemBuyHelper._instance.boughtProduct += bought.Add;
        // After sign-in the game sets up the store with the shop's real-money products.
        Assert.True(RunUntil(() => ItemBuyHelper.m_StoreController != null, 10));
        var popup = BuyPopup();
        popup.Init(Coins);
        Assert.Equal("$ 2", popup.priceLabel.text);

        // The store answers unpaid: nothing is cached or sent for validation.
        popup.btnYes.onClick.Invoke();
        // The processing overlay appears as soon as the button is clicked and is gone three frames
        // later, once the store's unpaid answer has been handled.
        Assert.True(processing._canvas.activeSelf);
        PlayerHost.Frames(3);
        Assert.False(processing._canvas.activeSelf);
        Assert.Empty(ItemBuyHelper._instance.products);
        Assert.DoesNotContain(Sent(18), r => (ITEM_WORK)r.Parameters[1] == ITEM_WORK.IW_BUY_REAL);

        // Paid: the receipt is cached in PlayerPrefs and sent to the server for validation.
        StandardPurchasingModule.TestAnswerPaid(true);
        try
        {
            popup.btnYes.onClick.Invoke();
            PlayerHost.Frames(3);
        }
        finally { StandardPurchasingModule.TestAnswerPaid(false); }
        // The paid purchase becomes the single cached transaction, numbered 1.
        var tr = Assert.Single(ItemBuyHelper._instance.products);
        Assert.Equal((1, "coins.bag"), (tr.id, tr.product.definition.id));
        Assert.Contains("coins.bag", PlayerPrefs.GetString("iap_client_cach"));
        var buy = Sent(18).Last(r => (ITEM_WORK)r.Parameters[1] == ITEM_WORK.IW_BUY_REAL).Parameters;
        // Reads keys 2, 3, 4 and 9 of the last buy request: item id, product id, receipt and
        // transaction id, in that order.
        Assert.Equal(new object[] { 201, "coins.bag", tr.product.receipt, 1 }, new[] { 2, 3, 4, 9 }.Select(k => buy[(byte)k]));

        // The server's answer for that transaction clears the cache and reports the purchase.
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_MSG), (2, Buy_Item_Type.IT_ITEM), (3, 201), (4, TRANS_ERROR_TYPE.NO_ERROR), (5, 1));
        // The fed answer names item 201 and transaction 1 with NO_ERROR; after it, both the
        // in-memory list and the PlayerPrefs copy are empty and a single PopupBought is open.
        Assert.Empty(ItemBuyHelper._instance.products);
        Assert.Empty(FSerialize.FastSerialize.DeSerializeList<ItemBuyHelper.Transaction>(PlayerPrefs.GetString("iap_client_cach")));
        Assert.Equal(new[] { 201 }, bought);
        Assert.IsType<PopupBought>(Assert.Single(popups.PopupList));
    }

    [Fact]
    public void ACachedPackReceiptIsResentAfterSignInAndThePackAnswerClearsIt()
    {
        var pack = new mdl_Shop_Item { itm_id = 401, itm_name = "Gold pack", i_type = SHOP_ITEM_TYPE.SIT_PACK, cost_type = COST_TYPE.CT_REAL, cost_count_r = 5, google_link = "pack.gold" };
        var cached = new ItemBuyHelper.Transaction { id = 4, product = new Product { definition = new ProductDefinition { id = "pack.gold" }, receipt = "receipt-4" } };
        // Seeds the cache and its id counter before sign-in, as an unfinished purchase from an
        // earlier run would leave them.
        PlayerPrefs.SetString("iap_client_cach", FSerialize.FastSerialize.SerializeToStr(new List<ItemBuyHelper.Transaction> { cached }));
        PlayerPrefs.SetInt("iap_client_cach_id", 4);
        var popups = StartShopping(out _, pack);

        PlayerHost.Frames(3);
        var req = Sent(33).First().Parameters;
        // The resent request carries IW_BUY_PACK, item 401, the product id, the cached receipt and
        // transaction id 4 at keys 1 to 4 and 8, with zeros at keys 9 and 10.
        Assert.Equal(new object[] { ITEM_WORK.IW_BUY_PACK, 401, "pack.gold", "receipt-4", 4, 0, 0 }, new[] { 1, 2, 3, 4, 8, 9, 10 }.Select(k => req[(byte)k]));
        Assert.Equal(4, ItemBuyHelper._instance.lastID);

        Feed((byte)SERIAL_NUMBERS.PACK_W, (1, ITEM_WORK.IW_BUY_PACK), (2, TRANS_ERROR_TYPE.NO_ERROR), (3, 401), (4, 4));
        // The PACK_W answer for transaction 4 empties the pending list, and the bought popup shows
        // its pack part.
        Assert.Empty(ItemBuyHelper._instance.products);
        Assert.True(Assert.IsType<PopupBought>(Assert.Single(popups.PopupList)).pack.activeSelf);
    }
}
