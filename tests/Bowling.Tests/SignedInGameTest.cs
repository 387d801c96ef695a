using System;
using System.Collections.Generic;
using System.Reflection;
using Bowling.GUI;
using Managers;
using Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A started game connected to the server stand-in, with a guest signed in the way the offline popup
/// does it (ClientSideManager.LoginPlayer, the server answering the registration), and the menu's popups built
/// as the scene holds them.
/// </summary>
public abstract class SignedInGameTest : ClientGameTest
{
    protected static T Make<T>(GameObject parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    protected static Button MakeButton(GameObject parent)
    {
        var b = Make<Button>(parent);
        Make<Text>(b.gameObject);
        return b;
    }

    /// <summary>
    /// The popup controller of the menu canvas, as the scene holds it: a root for popups, a blur, and the
    /// popup prefabs the given setup fills in.
    /// </summary>
    protected static PopupController Popups(Action<PopupController> prefabs)
    {
        var canvas = new GameObject("MenuCanvas", typeof(Canvas), typeof(GraphicRaycaster));
        var go = new GameObject("Popups");
        go.SetActive(false);
        go.transform.SetParent(canvas.transform);
        var pc = go.AddComponent<PopupController>();
        pc.PopupList = new List<IPopup>();
        pc.root = new GameObject("root");
        pc.blur = new GameObject("blur");
        pc.menu = UnityEngine.Object.FindObjectOfType<FloatingMenu>();
        prefabs(pc);
        go.SetActive(true);
        return pc;
    }

    /// <summary>A popup prefab object: inactive, with a RectTransform.</summary>
    protected static T PopupPrefab<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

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
