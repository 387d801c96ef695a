using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>Job 9: a throw's knocked-down pins handed to InfoScreenManager.ProcessThrow, scored by Game and FrameClass.</summary>
public class OfflineGameTests : GameTest
{
    readonly InfoScreenManager info;

    public OfflineGameTests()
    {
        LoadGameData();
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        GameParams.gameTypePl = GameType.ONE_PLAYER;
        GameParams.gameType = GAME_TYPE.GT_Bowling;
        info = OnePlayerSession();
        info.isFirstPlayer = true;
    }

    public override void Dispose()
    {
        GameParams.gameType = GAME_TYPE.GT_Bowling;
        Connector.ava_worker = null;
        ClientItemManager.selectedBallID = -1;
        base.Dispose();
    }

    [Fact]
    public void TenPinGameIsScoredThrowByThrowAndSaved()
    {
        Game game = info.session_pl1.getLastGame();
        Assert.Equal(12, game.FRAME_COUNT);
        Throw(info, 10); // strike
        Throw(info, 7); Throw(info, 3); // spare
        Throw(info, 4); Throw(info, 2); // open
        Assert.Equal(20, game.frames[0].frameModel.score);
        Assert.Equal(34, game.frames[1].frameModel.score);
        Assert.Equal(40, game.frames[2].frameModel.score);
        Throw(info, 0, true); Throw(info, 0); // foul on the first ball: the lane hands on no pins for it
        Assert.True(game.frames[3].frameModel.isFoul[0]);
        for (int f = 4; f < 9; f++) { Throw(info, 0); Throw(info, 0); }
        Assert.False(game.endOfGame);
        Throw(info, 10); Throw(info, 10); Throw(info, 10); // tenth frame strike and two bonus balls
        Assert.True(game.endOfGame);
        Assert.Equal(40 + 30, game.getScore());
        Throw(info, 10); // the game is over: ignored
        Assert.Equal(70, game.getScore());

        // Each throw saved the game to its file; the game read back has the same frames.
        var saved = new Game(12);
        foreach (string f in System.IO.Directory.GetFiles(Application.persistentDataPath, "game_*.gm"))
        {
            var g = new Game(12);
            g.loadGame(System.IO.Path.GetFileName(f));
            if (g.frames[0].frameModel.isThrough[0]) saved = g;
        }
        Assert.Equal(70, saved.getScore());
        Assert.True(saved.frames[1].frameModel.isSpare);
        Assert.True(saved.frames[3].frameModel.isFoul[0]);
    }

    [Fact]
    public void AFoulOnTheTenthFramesFirstBallIsShownAsAFoul()
    {
        Lane(out _);
        Bowling.GUI.FramesManager top = TopScreen();
        for (int f = 0; f < 9; f++) { Throw(info, 0); Throw(info, 0); }
        Throw(info, 0, true); // the lane hands on no pins for a foul
        info.updateTopScreenGUI(true); // as RunPsycsTest's throw end refreshes the top screen
        Assert.Equal(Game.foulSign, top.ten.you.frames[9].frames[0].text);
    }

    /// <summary>Serialized arrays as a scene holds them: never null, empty when nothing is assigned.</summary>
    static T Scene<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        SceneUI.Wire(c);
        return c;
    }

    /// <summary>
    /// The lane as the scene sets it: the dragger (DragManager, MoveUntilPosition) seen by an orthographic camera,
    /// the ball, the glove whose animation releases it, ten pins on the deck, and RunPsycsTest over them.
    /// </summary>
    RunPsycsTest Lane(out Camera camera)
    {
        var psycs = Inactive("RunPsycsTest").AddComponent<RunPsycsTest>();
        camera = new GameObject("Camera").AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        psycs.ballDrag = new GameObject("Dragger");
        psycs.ballDrag.transform.position = new Vector3(0, -3.5f, 0);
        psycs.ballDrag.tag = "Y";
        var drag = psycs.ballDrag.AddComponent<DragManager>();
        SetField(drag, "_camera", camera);
        SetField(drag, "dataObject", psycs);
        var move = psycs.ballDrag.AddComponent<MoveUntilPosition>();
        (move.test, move.percentMin, move.percentMax) = (psycs, 0.3f, 0.6f);
        SetField(psycs, "_dragManager", drag);
        psycs.sphere = Inactive("Sphere", new Vector3(0, -3.5f, 0.1f));
        psycs.sphere.AddComponent<Rigidbody>();
        psycs.sphere_render = Inactive("BallRender", new Vector3(0, -3.5f, 0.1f));
        (psycs.start_line, psycs.minVelocity, psycs.maxVelMeasured, psycs.maxVelocityZ, psycs.ballRadius) = (-3f, 10f, 10f, 2f, 0.1f);
        psycs.infoManager = info;
        info.test = psycs;
        psycs.speed = new[] { new GameObject("Speed").AddComponent<Text>() };
        psycs.rpm = new[] { new GameObject("Rpm").AddComponent<Text>() };
        psycs.footSelectPosition = new[] { new GameObject().transform, new GameObject().transform };
        psycs.draggerBallSelect = new[] { new GameObject(), new GameObject() };

        var inv = Inactive("InventaryData").AddComponent<InventaryData>();
        inv.dataObject = psycs;
        var glove = new Glove { id = 1, model = new GameObject[4] };
        for (int i = 0; i < glove.model.Length; i++)
        {
            glove.model[i] = new GameObject("Glove" + i);
            glove.model[i].AddComponent<Animation>();
            var anim = glove.model[i].AddComponent<UpdateAnimationPosition>();
            (anim.test, anim.obj, anim.animNameList, anim.normalizedTimePlay, anim.yStart, anim.yEnd) =
                (psycs, psycs.sphere_render.transform, new[] { "a", "b", "c", "d" }, 0.5f, -3.5f, 0f);
        }
        inv.gloves = new[] { glove };
        inv.kegels = Enumerable.Range(0, 10).Select(i => Inactive("Pin" + i, new Vector3(0, GameParams.keg_first_dist + 0.1f, 0))).ToArray();
        foreach (var pin in inv.kegels) { pin.AddComponent<Rigidbody>(); Scene(pin.AddComponent<JalmeriaSoundManager>()); }
        inv.pinseterJalmeriaRenderer = new GameObject[10];
        inv.grabli_model = Inactive("Pinsetter");
        inv.grabli_model.AddComponent<Animation>();
        Scene(inv.grabli_model.AddComponent<PinSetterManager>());
        foreach (var fader in inv.grabli_model.GetComponentsInChildren<AudioFader>(true)) fader.gameObject.AddComponent<AudioSource>();
        Scene(inv).gameObject.SetActive(true);

        var rm = psycs.replayManager = Inactive("Replay").AddComponent<ReplayManager>();
        rm.objects = new[] { psycs.sphere.transform, inv.kegels[0].transform, psycs.ballDrag.transform, glove.model[0].transform };
        (rm.velocitySaveID, rm.draggerID, rm.gloveRender, rm.test) = (0, 2, 3, psycs);
        rm.aim_points = new[] { new GameObject().transform, new GameObject().transform };
        Scene(rm);
        Scene(psycs).lightIndication.lightsOnLane1 = new GameObject[2]; // a light per ball of the frame
        psycs.throughtSimulator = null; // the development throw simulator is not in the game's scene
        return psycs;
    }

    /// <summary>A score row of the top screen: frame cells with marks and a score each, and the player's badges.</summary>
    static void Row(Bowling.GUI.TopUIPlayerManager p, int cells)
    {
        p.frames = Enumerable.Range(0, cells).Select(i => new GameObject("Frame" + i).AddComponent<Bowling.GUI.TopUIFrame>()).ToList();
        foreach (var cell in p.frames)
        {
            cell.frames = Enumerable.Range(0, 3).Select(i => new GameObject().AddComponent<TextPic>()).ToArray(); // the last cell marks three balls
            SceneUI.Wire(cell);
        }
        p.gold = new Bowling.GUI.TopUIPlayerManager.StarCard { star = new GameObject(), userpic = new GameObject() };
        p.silver = new Bowling.GUI.TopUIPlayerManager.StarCard { star = new GameObject(), userpic = new GameObject() };
        p.regular = new Bowling.GUI.TopUIPlayerManager.StarCard { star = new GameObject(), userpic = new GameObject() };
        p.username.AddComponent<Text>();
    }

    /// <summary>The top screen's score strips (ten frames and four frames) under InfoScreenManager.</summary>
    Bowling.GUI.FramesManager TopScreen()
    {
        var frames = info.framesmanager = Scene(new GameObject("Frames").AddComponent<Bowling.GUI.FramesManager>());
        foreach (var row in new[] { frames.ten.you, frames.ten.opponent }) Row(row, 10);
        foreach (var row in new[] { frames.four.you, frames.four.opponent }) Row(row, 5);
        frames.four.framesText = Enumerable.Range(0, 4).Select(i => new GameObject().AddComponent<Text>()).ToList();
        frames.four.delta = new[] { new GameObject("Delta1", typeof(Text)), new GameObject("Delta2", typeof(Text)) };
        Connector.ava_worker = new GameObject("Avatars").AddComponent<Managers.NetworkAvatarManager>();
        Connector.ava_worker.Init();
        return frames;
    }

    static PointerEventData At(Camera camera, float x, float y) => new PointerEventData { position = camera.WorldToScreenPoint(new Vector3(x, y, 0)) };

    [Fact]
    public void SwipeThrowsTheBallAndItsKnockedDownPinsAreScored()
    {
        ClientItemManager.selectedBallID = 4;
        Parser.StatsParser.Init();
        Parser.StatsParser.Parse("<stats><stat id=\"0\" strength=\"1\" speed=\"30\"/></stats>"); // as the server's config gives it
        GameParams.playerLocation = PLAYER_STATE.START_POS;
        RunPsycsTest psycs = Lane(out Camera camera);
        Bowling.GUI.FramesManager top = TopScreen();
        var drag = psycs.ballDrag.GetComponent<DragManager>();

        // The swipe, as the EventSystem hands it to the dragger: forward past the start line, released before the foul line.
        ((IBeginDragHandler)drag).OnBeginDrag(At(camera, 0, -3.5f));
        foreach (float y in new[] { -3.2f, -2.4f, -1.6f, -0.8f })
        {
            PlayerHost.Frame();
            ((IDragHandler)drag).OnDrag(At(camera, 0.05f * (y + 3.5f), y));
        }
        ((IEndDragHandler)drag).OnEndDrag(At(camera, 0.15f, -0.8f));
        Assert.Equal(PLAYER_STATE.THROWING, GameParams.playerLocation);
        Assert.False(psycs.draggable);

        // The glove's animation reaches the release frame and lets the ball go; the next physics step launches it.
        Assert.True(RunUntil(() => psycs.releaseBall, 120));
        psycs.FixedUpdate();
        // A fast swipe throws at the player's top speed (the stat's 30 km/h), less the 2.5% release loss, along the swipe.
        Vector3 launch = psycs.sphere.GetComponent<Rigidbody>().velocity;
        Assert.Equal(30 / 3.6f * 0.975f, new Vector2(launch.x, launch.y).magnitude, 3);
        Assert.True(launch.x > 0 && launch.y > launch.x * 5, launch.ToString());
        Assert.Equal((launch.magnitude * GameParams.ms_mph).ToString("0.0") + " mph", psycs.speed[0].text);

        // The ball's run is over (physics gives it): in the pit, seven pins down.
        psycs.sphere.transform.position = new Vector3(0, GameParams.keg_first_dist + 2, 0);
        for (int i = 0; i < 7; i++) InventaryData._instance.kegels[i].transform.rotation = Quaternion.Euler(90, 0, 0);
        psycs.endThrought(true);

        Game game = info.session_pl1.getLastGame();
        Assert.Equal(7, game.frames[0].frameModel.throught_num[0]);
        Assert.NotEqual(0u, game.frames[0].frameModel.replayIDs[0]); // the throw recorded from the start line, saved with its frame
        Assert.Equal(new[] { 8, 9, 10 }, psycs.getAfterFirstUp().Take(3));
        Assert.Equal(PLAYER_STATE.ON_PINDECK, GameParams.playerLocation);
        Assert.Equal("7", top.ten.you.frames[0].frames[0].text); // shown on the top screen
    }
}
