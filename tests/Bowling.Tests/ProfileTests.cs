using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using ExitGames.Client.Photon;
using FSerialize;
using Managers;
using Models;
using Receiver;
using Bowling.GUI;
using UnityEngine.UI;
using UnityEngine;
using Utils;
using Xunit;

/// <summary>
/// A started game connected to the server stand-in, with a guest signed in the way the offline popup
/// does it (ClientSideManager.LoginPlayer, the server answering the registration). Statics that outlive
/// a test (singletons, static events holding handlers of destroyed objects) are cleared first.
/// </summary>
public abstract class SignedInGameTest : GameTest
{
    protected SignedInGameTest()
    {
        ClearStatics(typeof(PlayerReceiver), typeof(ItemManager), typeof(ConfigManager));
        SetStatic(typeof(Client.Core.Director), "_instance", null);
        SetStatic(typeof(Connector), "_server_base", null);   // the last test's connection
        SetStatic(typeof(Connector), "_state", Connector.ConnectState.STATE_OFFLINE);
        SetStatic(typeof(PlayerManager), "Player", null);
        SetStatic(typeof(PlayerManager), "_playerAuthorized", false);
        SetStatic(typeof(ItemBuyHelper), "m_StoreController", null);
        SetStatic(typeof(ItemBuyHelper), "m_StoreExtensionProvider", null);
        ItemManager.player_inventory = new mdl_Inventory();
    }

    protected static void SetStatic(Type t, string name, object value) =>
        t.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);

    /// <summary>Removes every handler from the static events of the given types.</summary>
    protected static void ClearStatics(params Type[] types)
    {
        foreach (var t in types)
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && t.GetEvent(f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) != null)
                    f.SetValue(null, null);
    }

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

    /// <summary>A reply as the Photon client hands it to the connected PhotonBase.</summary>
    protected static void Feed(byte op, params (byte key, object value)[] p) => Connector.server.OnOperationResponse(Reply(op, p));

    /// <summary>A config piece as the server sends it.</summary>
    protected static void FeedConfig(PARSER_WORK piece, object data) =>
        Feed((byte)SERIAL_NUMBERS.CONFIG, (1, CONF_WORK.CW_GET_CF), (2, piece), (3, 1), (4, FastSerialize.Serialize(data)), (5, true));

    protected List<OperationRequest> Sent(byte op)
    {
        lock (Server.Requests) return Server.Requests.Where(r => r.OperationCode == op).ToList();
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
        StartServer();
        StartGame();
        Assert.True(RunUntil(() => Connector.IsConnected));
        FeedConfig(PARSER_WORK.P_ACHIV, new Dictionary<int, mdl_Achievement_Date>());
        FeedConfig(PARSER_WORK.P_SHOP, shop ?? new List<mdl_Shop_Item>());
        player ??= NewPlayer();
        Server.Answer((byte)SERIAL_NUMBERS.PLAYER_REGISTR, r => Reply((byte)SERIAL_NUMBERS.PLAYER_REGISTR,
            (1, (int)TRANS_ERROR_TYPE.NO_ERROR), (2, player.Serialize())));
        ClientSideManager._instance.LoginPlayer();
        Assert.True(RunUntil(() => PlayerManager.isPlayerAuthorized));
    }
}

public class ProfileTests : SignedInGameTest
{
    [Fact]
    public void ProfileEditsGoToTheServerAndItsRepliesUpdateTheProfile()
    {
        StartSignedIn();
        var changes = new List<UPDATE_PLAYER_DATE>();
        int names = 0, genders = 0, stats = 0;
        PlayerReceiver.plyDateUpdate += changes.Add;
        PlayerReceiver.nameCheng += () => names++;
        PlayerReceiver.genderCheng += () => genders++;
        PlayerReceiver.plyStatChanged += () => stats++;

        PlayerManager.UpdateName("Strike");
        PlayerManager.UpdateGender(GENDER.G_W);
        PlayerManager.ChalengeisBot = true;
        PlayerManager.ChalengeisBot = true;
        PlayerManager.AddToKeyValueStore("inventary", "5;7");
        PlayerHost.Frames(3);
        Assert.Equal("Strike", Sent(8).Single().Parameters[1]);
        Assert.Equal(GENDER.G_W, Sent(22).Single().Parameters[1]);
        Assert.Equal(1, Sent(36).Single().Parameters[1]);            // sent once: only a change goes out
        Assert.Equal(new object[] { 1, "inventary", "5;7" }, new[] { 1, 2, 3 }.Select(k => Sent(5).Single().Parameters[(byte)k]));
        Assert.Equal(new List<int> { 5, 7 }, PlayerManager.GetItemsInInventary());

        Feed((byte)SERIAL_NUMBERS.PLAYER_CH_NAME, (1, "Strike"));
        Feed((byte)SERIAL_NUMBERS.PLAYER_GENDER, (1, GENDER.G_W));
        Feed((byte)SERIAL_NUMBERS.PLAYER_CH_LOC, (1, "Riga"), (2, "LV"));
        Feed((byte)SERIAL_NUMBERS.PLAYER_TUTORIAL_FLAG, (1, 0));
        Feed((byte)SERIAL_NUMBERS.PLAYER_SAVE, (1, StringCompressor.CompressString("inventary:9|hint:1")));
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_UPDATE), (2, 11f), (3, 12f), (4, 13f));
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_ADD_POINTS), (2, 5f));

        Assert.Equal(("Strike", GENDER.G_W, "Riga", "LV"), (Profile().p_Alias, Profile().gender, Profile().p_City, Profile().p_Country));
        Assert.Equal(new[] { UPDATE_PLAYER_DATE.UPD_NAME, UPDATE_PLAYER_DATE.UPD_GENDER, UPDATE_PLAYER_DATE.UPD_LOCATION, UPDATE_PLAYER_DATE.UPD_TUTORIAL_FLAG }, changes);
        Assert.Equal((1, 1), (names, genders));
        Assert.False(PlayerManager.tutorialComplete);
        Assert.Equal(new List<int> { 9 }, PlayerManager.GetItemsInInventary());   // the store is replaced
        Assert.Equal("1", PlayerManager.GetFromKeyValueStore("hint"));
        Assert.Equal((11f, 12f, 13f), (PlayerManager.getCurrentStrength(), PlayerManager.getCurrentSpeed(), PlayerManager.getCurrentSmartness()));
        Assert.Equal(5f, Profile().p_StatPoints);
        Assert.Equal(2, stats);
    }

    [Fact]
    public void ExperienceBalanceAndStashRepliesUpdateTheProfileAndNameWhatChanged()
    {
        StartSignedIn();
        var gains = new List<int>(); var balances = new List<BalanceType>(); var stashes = new List<(float, float)>();
        int levelUps = 0;
        PlayerReceiver.updateExperience += gains.Add;
        PlayerReceiver.updateLevel += () => levelUps++;
        PlayerReceiver.plyBalanceChenge += (t, n, b) => balances.Add(b);
        PlayerReceiver.stashedBalanceUpdate += (c, ch) => stashes.Add((c, ch));
        var popups = Popups(pc =>
        {
            var l = pc.newLevel = PopupPrefab<PopupNewLevel>();
            l.btn = MakeButton(l.gameObject); l.txt = Make<Text>(l.gameObject);
            var g = pc.gift = PopupPrefab<PopupGift>();
            g.coins = Make<Transform>(g.gameObject).gameObject; g.chips = new GameObject("chips"); g.chips.transform.SetParent(g.transform);
            g.price = Make<Text>(g.gameObject); g.btn = MakeButton(g.gameObject);
        });

        // The server's current experience is before the award: 120 + 30.
        Feed((byte)SERIAL_NUMBERS.EXPERIENCE, (1, PlayerExperience.PLUS), (2, 120), (3, 30), (4, false), (5, 2), (6, 100), (7, 200), (8, 3f));
        Feed((byte)SERIAL_NUMBERS.EXPERIENCE, (1, PlayerExperience.PLUS), (2, 150), (3, 60), (4, true), (5, 3), (6, 200), (7, 400), (8, 6f));
        Assert.Equal((210, 3, 200, 400, 6f), (Profile().cur_experience, PlayerManager.GetPlayerLevel(), Profile().cur_level_exp, Profile().next_level_exp, Profile().p_StatPoints));
        Assert.Equal(new[] { 30, 60 }, gains);
        Assert.Equal(1, levelUps);
        Assert.Equal("3", Assert.IsType<PopupNewLevel>(Assert.Single(popups.PopupList)).txt.text);

        // Coins changed -> COINS; only chips changed -> CHIPS. The first gain after a level-up is its gift.
        Feed((byte)SERIAL_NUMBERS.BALANCE_WORK, (1, PlayerBalance.PLUS), (2, 600f), (3, 100), (4, 20f));
        Feed((byte)SERIAL_NUMBERS.BALANCE_WORK, (1, PlayerBalance.MINUS), (2, 600f), (3, 5), (4, 15f));
        Assert.Equal(new[] { BalanceType.COINS, BalanceType.CHIPS }, balances);
        Assert.Equal((600, 15), (PlayerManager.getCoins(), PlayerManager.getChips()));
        var gift = Assert.IsType<PopupGift>(popups.PopupList.Last());
        Assert.Equal((2, true, false), (popups.PopupList.Count, gift.coins.activeSelf, gift.chips.activeSelf));

        Feed((byte)SERIAL_NUMBERS.STASH_OPEN, (1, PlayerStashed.UPDATE_BALANCE), (2, "40"), (3, "2.5"));
        Feed((byte)SERIAL_NUMBERS.STASH_OPEN, (1, PlayerStashed.UPDATE_FRIENDS), (4, FastSerialize.Serialize(new List<int> { 8, 9 })));
        Assert.Equal(new[] { (40f, 2.5f) }, stashes);
        Assert.Equal((40f, 2.5f), (PlayerManager.stackedCoins, PlayerManager.stackedChips));
        Assert.Equal(new List<int> { 8, 9 }, PlayerManager.friendsList);
    }
}
