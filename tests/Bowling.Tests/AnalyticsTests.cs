/*
 * Buys an item through the buy popup of a signed-in game and checks that its buy event reaches
 * AppMetrica, Firebase, Analytics and AppsFlyer under one name, and reaches the server as one
 * BUY_ITEM log request. It then feeds the server's confirmation of the real-money Chest item
 * straight into the connection and checks the value events that follow.
 */
using System.Linq;
using Common;
using Models;
using UnityEngine;
using Xunit;

public class AnalyticsTests : SignedInGameTest
{
    /// <summary>
    /// Id 301 is the item the confirmation below names at key 3, and CT_REAL makes it a real-money
    /// purchase, the kind whose value gets logged.
    /// </summary>
    static readonly mdl_Shop_Item Chest = new mdl_Shop_Item { itm_id = 301, itm_name = "Chest", i_type = SHOP_ITEM_TYPE.SIT_COINS, cost_type = COST_TYPE.CT_REAL, cost_count_r = 25, google_link = "coins.chest" };

    [Fact]
    public void BuyEventsFanOutToTheSdksAndTheServerAndAConfirmedPurchaseLogsItsValue()
    {
        StartShopping(out _, Ball, Chest);
        Assert.True(RunUntil(() => ItemBuyHelper.m_StoreController != null, 10));
        var popup = BuyPopup();
        popup.Init(Ball);

        var log = Logged(() => { popup.btnYes.onClick.Invoke(); PlayerHost.Frames(3); });
        Assert.Contains("AppMetrica event CC_BUY_ITEM_ball_hook", log);
        Assert.Contains("Firebase LogEvent CC_BUY_ITEM_ball_hook", log);
        Assert.Contains(log, l => l.StartsWith("Analytics CC_BUY_ITEM_ball_hook"));
        Assert.Contains(log, l => l.StartsWith("AppsFlyer event CC_BUY_ITEM_ball_hook"));
        // Exactly one request goes out on code 30; its key 1 holds the log event type and key 2
        // the TypeData value as an integer, a colon and the item name.
        var info = Sent(30).Single().Parameters;
        Assert.Equal((LOG_EVENTS.BUY_ITEM, (int)TypeData.CC_BUY_ITEM + ":ball_hook"), ((LOG_EVENTS)info[1], (string)info[2]));

        // A real-money purchase the server confirms (with its cache id) is logged with its value in 20s and 5s.
        log = Logged(() => Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_MSG), (2, Buy_Item_Type.IT_ITEM), (3, 301), (4, TRANS_ERROR_TYPE.NO_ERROR), (5, 4)));
        Assert.Contains(log, l => l.StartsWith("AppMetrica event Purchase USD="));
        Assert.Equal(new[] { "user_purchvalue_20", "user_purchvalue_5" }, log.Where(l => l.StartsWith("AppMetrica event user_purchvalue_")).Select(l => l.Split(' ')[2]));
    }
}
