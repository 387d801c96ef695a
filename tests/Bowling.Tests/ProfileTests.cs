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
}
