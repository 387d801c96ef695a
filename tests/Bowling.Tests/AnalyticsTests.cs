using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bowling.GUI;
using Common;
using Models;
using UnityEngine;
using Xunit;

public class AnalyticsTests : SignedInGameTest
{
    static readonly mdl_Shop_Item Ball = new mdl_Shop_Item { itm_id = 101, itm_name = "Comet", i_type = SHOP_ITEM_TYPE.SIT_BALL, cost_type = COST_TYPE.CT_GAME, cost_count_g = 150, google_link = "ball.comet" };
    static readonly mdl_Shop_Item Chest = new mdl_Shop_Item { itm_id = 301, itm_name = "Chest", i_type = SHOP_ITEM_TYPE.SIT_COINS, cost_type = COST_TYPE.CT_REAL, cost_count_r = 25, google_link = "coins.chest" };

    /// <summary>What the SDK stand-ins log while the action runs.</summary>
    static string[] Logged(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
    }

    [Fact]
    public void BuyEventsFanOutToTheSdksAndTheServerAndAConfirmedPurchaseLogsItsValue()
    {
        StartSignedIn(shop: new List<mdl_Shop_Item> { Ball, Chest });
        Make<Processing>()._canvas = new GameObject();
        UnityEngine.Object.FindObjectOfType<FloatingMenu>().cWindow = Make<ArsenalBootsManager>();
        Popups(BoughtPrefab);
        Assert.True(RunUntil(() => ItemBuyHelper.m_StoreController != null, 10));
        var popup = BuyPopup();
        popup.Init(Ball);

        var log = Logged(() => { popup.btnYes.onClick.Invoke(); PlayerHost.Frames(3); });
        Assert.Contains("AppMetrica event CC_BUY_ITEM_Comet", log);
        Assert.Contains("Firebase LogEvent CC_BUY_ITEM_Comet", log);
        Assert.Contains(log, l => l.StartsWith("Analytics CC_BUY_ITEM_Comet"));
        Assert.Contains(log, l => l.StartsWith("AppsFlyer event CC_BUY_ITEM_Comet"));
        var info = Sent(30).Single().Parameters;
        Assert.Equal((LOG_EVENTS.BUY_ITEM, (int)TypeData.CC_BUY_ITEM + ":Comet"), ((LOG_EVENTS)info[1], (string)info[2]));

        // A real-money purchase the server confirms (with its cache id) is logged with its value in 20s and 5s.
        log = Logged(() => Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_MSG), (2, Buy_Item_Type.IT_ITEM), (3, 301), (4, TRANS_ERROR_TYPE.NO_ERROR), (5, 4)));
        Assert.Contains(log, l => l.StartsWith("AppMetrica event Purchase USD="));
        Assert.Equal(new[] { "user_purchvalue_20", "user_purchvalue_5" }, log.Where(l => l.StartsWith("AppMetrica event user_purchvalue_")).Select(l => l.Split(' ')[2]));
    }
}
