using System;
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using FSerialize;
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WindowTests : SignedInGameTest
{
    // The window types the menu opens by type (FloatingMenu.cs) that read game state on opening: a found match, the active quest, the shop and inventory, a live
    // connection, the played session, the ball in hand, the purchase helper, the scene's popups.
    static readonly Type[] GameStateWindows =
    {
        typeof(HTHPrePairGame), typeof(QuestWindowManager), typeof(PackFloatingManager), typeof(ArsenalBallManager),
        typeof(HTHLobbyManager), typeof(MainLobbyManager), typeof(DrillingManager), typeof(ReleaseManager), typeof(HTHPostGamePopups),
    };

    /// <summary>The menu with the given windows, as the scene holds it, shown.</summary>
    static FloatingMenu Menu(FloatingMenu menu, Type[] windows)
    {
        SceneUI.Menu(menu, windows);
        var lanes = new GameObject("InventaryData"); // the lane scene's inventory display, which the arsenal windows use
        lanes.SetActive(false);
        SceneUI.Wire(lanes.AddComponent<InventaryData>());
        lanes.SetActive(true);
        FloatingMenu.isShow = true;
        return menu;
    }

    static void OpensEach(FloatingMenu menu, Type[] windows)
    {
        var opened = new List<string>();
        foreach (var type in windows)
        {
            var previous = menu.cWindow;
            int depth = menu.history.Count;
            menu.showWindow(type);
            Assert.IsType(type, menu.cWindow);
            Assert.True(menu.cWindow.transform.parent.GetComponent<Canvas>().enabled);
            if (previous != null && previous.needSave) Assert.Same(previous, menu.history.Peek());
            else Assert.Equal(depth, menu.history.Count);
            opened.Add(menu.cWindow.label);
        }
        Assert.Equal(windows.Select(t => t.Name), opened);
    }

    /// <summary>A ball model as the scene holds it: its texture loader, holes and pins.</summary>
    static void BallModel(GameObject ball)
    {
        Make<LoadDLCContentTexture>(ball);
        foreach (var part in new[] { "ball_holes", "cut_holes", "ball_holes_thumbs", "ball_holes_thumbs_one", "ball_pin1", "ball_pin2" })
        {
            var go = new GameObject(part);
            go.transform.SetParent(ball.transform);
            if (part.Contains("thumbs")) go.AddComponent<MeshRenderer>();
        }
    }

    /// <summary>The scene's parts that these windows use beyond their own: tutorial and popups of the menu
    /// canvas, and the parts of the windows' prefabs that hold lists (pack card, room cells, dots, style toggles).</summary>
    static void SceneParts(FloatingMenu menu)
    {
        new GameObject("TutorialManager").AddComponent<TutorialManager>();
        // The pack card prefab holds a slot for the sub-offer.
        var card = ((PackFloatingManager)menu.getWindow(typeof(PackFloatingManager))).Prefab.complexpack;
        card.subpacks.Add(new ComplexSubPack { Chips = Make<Text>(), Coins = Make<Text>(), price = Make<Text>(), percent = Make<Text>(), button = Make<Button>(),
            border = Make<Image>(), imageID = new List<ImageID> { new ImageID { image = new GameObject(), ID = 201 } } });
        card.subpacks[0].button.image = Make<Image>();
        // The lobby's room list: its cell prefab, of which an earlier use left an instance in the scene's pool.
        var lobby = menu.getWindow(typeof(HTHLobbyManager));
        SetField(GetField(lobby, "_roomScroll"), "_cellPrefabs", new[] { new UIScrollCellPrefab { key = "room", prefabPath = "UI/HTHRoomCell" } });
        var visuals = new HTHRoomData(); // the rooms' art asset
        SetField(visuals, "_data", new[] { new HTHRoomData.HTHSingleRoomData { RoomId = 1 } });
        SetField(lobby, "_visualData", visuals);
        var cell = new GameObject("HTHRoomCell(Clone)[UI/HTHRoomCell]", typeof(RectTransform));
        cell.SetActive(false);
        SceneUI.Wire(cell.AddComponent<HTHRoomCell>());
        ((IScrollViewPool)ResourceSystemScrollPool.InstanceForCurrentScene()).Despawn(cell);
        // The drilling window's weight dots, one per pound of the weight range.
        var drilling = menu.getWindow(typeof(DrillingManager));
        SetField(GetField(drilling, "drillingPower"), "dotsButtons", Enumerable.Range(0, 10).Select(_ => Make<Image>()).ToList());
        BallModel((GameObject)GetField(drilling, "Ball"));
        // The release window's style toggles, one per spin type.
        SetField(menu.getWindow(typeof(ReleaseManager)), "upSlots", Enumerable.Range(0, 4).Select(_ =>
        {
            var slot = Make<Slots>();
            slot.gameObject.AddComponent<Image>();
            SceneUI.Wire(slot);
            return slot;
        }).ToArray());
        Popups(pc => SceneUI.Wire(pc.HTHResultPopup = PopupPrefab<PopupHTHResult>())); // the menu canvas's popups, the match result among them
    }

    [Fact]
    public void FloatingMenuOpensTheWindowsThatReadTheSignedInGame()
    {
        // The shop offers a pack of one sub-offer; the player holds the pack.
        var offer = new mdl_Shop_Item_Pack { itm_id = 201, i_type = SHOP_ITEM_TYPE.SIT_PACK, chips = 20, coins = 500, cost_count_r = 2, google_link = "pack.offer" };
        var pack = new mdl_Shop_Item_Pack { itm_id = 200, i_type = SHOP_ITEM_TYPE.SIT_PACK, ifs = true, subtype = PackType.COMPLEX, hoursLasts = -1,
            shop_item_id = new List<int> { 201 }, google_link = "pack.main" };
        StartSignedIn(shop: new List<mdl_Shop_Item> { pack, offer });
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_GET), (2, ITEM_GET_TYPE.IGT_GET_ALL),
            (3, FastSerialize.Serialize(new Dictionary<int, mdl_Item> { [9] = new mdl_Item_Pack { item_id = 200, base_ide = 9, item_type = SHOP_ITEM_TYPE.SIT_PACK } })),
            (4, FastSerialize.Serialize(new Dictionary<OfferType, mdl_Services>())));
        FeedConfig(PARSER_WORK.P_ROOM, new Dictionary<int, mdl_Room_Date> { [1] = new mdl_Room_Date { r_id = 1, r_prize = 900, room_order = 1 } });
        // The server finds a match in room 1, and sends the active quest.
        var match = new mdl_Match_Player_Data { room_id = 1, curent_move_id = -1, ply_id = { 77, 8 }, ply_Alias = { "Guest", "them" },
            playr_in_game_point = { 0, 0 }, player_level = new List<int> { 2, 3 }, player_card = new List<ServiceType> { ServiceType.None, ServiceType.None } };
        Feed((byte)SERIAL_NUMBERS.GAMES, (1, (int)Game_Code.G_REDY_TO_GAME), (2, match.Serialize()));
        Feed(OperationCodes.QUEST, (1, QuestActionType.UPD_STATE), (2, new mdl_Procotol_Quest_Model
            { quest_id = 5, quest_status = QuestStatus.QUEST_STATUS_PREPARED, quest_title = "Roll", quest_reward = "100", reward_text = "Reward" }.Serialize()));
        ClientItemManager.selectedBallID = 4; // the ball in hand, as the lane's chooseBall sets it: the first of the offline set
        var menu = Menu(UnityEngine.Object.FindObjectOfType<FloatingMenu>(), GameStateWindows);
        SceneParts(menu);
        menu.infoManager.loadLocalSession(); // the lane's session of games, as the lane scene loads it
        OpensEach(menu, GameStateWindows);
    }
}
