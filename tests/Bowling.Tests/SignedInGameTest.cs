using System.Collections.Generic;
using System.Reflection;
using Bowling.GUI;
using Common;
using Managers;
using Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A started game connected to the server stand-in, with a guest signed in the way the offline popup
/// does it (ClientSideManager.LoginPlayer, the server answering the registration), and the buy popups built
/// as their prefabs hold them.
/// </summary>
public abstract class SignedInGameTest : ClientGameTest
{
    /// <summary>The buy popup with the parts its Init fills, as its prefab holds them.</summary>
    protected static PopupBuy BuyPopup()
    {
        var p = Make<PopupBuy>();
        p.txt = Make<Text>(p.gameObject);
        p.btnYes = MakeButton(p.gameObject); p.btnNo = MakeButton(p.gameObject);
        p.Chips = Make<Image>(p.gameObject); p.Coins = Make<Image>(p.gameObject); p.priceLabel = Make<Text>(p.gameObject);
        p.shoes = Make<LoadDLCIconuGUI>(p.gameObject); p.balls = Make<LoadDLCIconuGUI>(p.gameObject); p.gloves = Make<LoadDLCIconuGUI>(p.gameObject);
        p.silver = new GameObject(); p.gold = new GameObject(); p.rackspot = new GameObject();
        p.pins = new List<LoadDLCIconuGUI>();
        return p;
    }

    /// <summary>The bought popup's prefab.</summary>
    protected static void BoughtPrefab(PopupController pc)
    {
        var p = pc.bougthPopup = PopupPrefab<PopupBought>();
        p.txt = Make<Text>(p.gameObject); p.txt1 = Make<Text>(p.gameObject);
        p.btnOk = MakeButton(p.gameObject); p.btnYes = MakeButton(p.gameObject); p.btnNo = MakeButton(p.gameObject);
        p.withArsenal = Make<Transform>(p.gameObject).gameObject; p.withoutArsenal = Make<Transform>(p.gameObject).gameObject;
        p.pack = new GameObject(); p.coins = new GameObject(); p.chips = new GameObject(); p.rackspot = new GameObject();
        p.shoes = Make<LoadDLCIconuGUI>(p.gameObject); p.balls = Make<LoadDLCIconuGUI>(p.gameObject); p.gloves = Make<LoadDLCIconuGUI>(p.gameObject);
        p.pins = new List<LoadDLCIconuGUI>();
    }

    /// <summary>A ball the shop sells for coins.</summary>
    protected static readonly mdl_Shop_Item Ball = new mdl_Shop_Item { itm_id = 101, itm_name = "ball_hook", i_type = SHOP_ITEM_TYPE.SIT_BALL, cost_type = COST_TYPE.CT_GAME, cost_count_g = 150, google_link = "ball.comet" };

    /// <summary>Signs in with the given shop (the scene's busy spinner comes out) and builds what a purchase shows: the arsenal window
    /// the buy starts from, and the menu's popups with the bought popup.</summary>
    protected PopupController StartShopping(out Processing spinner, params mdl_Shop_Item[] shop)
    {
        StartSignedIn(shop: new List<mdl_Shop_Item>(shop));
        spinner = Processing._instance;
        UnityEngine.Object.FindObjectOfType<FloatingMenu>().cWindow = Make<ArsenalBootsManager>();
        return Popups(BoughtPrefab);
    }

    protected static mdl_Player_Data Profile() =>
        (mdl_Player_Data)typeof(PlayerManager).GetField("Player", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

    protected static mdl_Player_Data NewPlayer() => new mdl_Player_Data
    {
        p_ID = 77, p_Pass = "pw", p_Alias = "Guest", p_Balance = 500, p_Balance1 = 20, p_Level = 2, cur_level = 2,
        isTutorialComplete = true, p_StatPoints = 3, p_Strength = 10, p_Speed = 10, p_Smartness = 10,
    };

    /// <summary>Starts and connects the game, loads the given shop, and signs the guest in.</summary>
    protected void StartSignedIn(mdl_Player_Data player = null, List<mdl_Shop_Item> shop = null)
    {
        StartConnected();
        FeedConfig(PARSER_WORK.P_ACHIV, new Dictionary<int, mdl_Achievement_Date>());
        FeedConfig(PARSER_WORK.P_SHOP, shop ?? new List<mdl_Shop_Item>());
        SignIn((byte)SERIAL_NUMBERS.PLAYER_REGISTR, player ?? NewPlayer());
    }
}
