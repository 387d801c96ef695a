using System.Collections.Generic;
using Models;
using UnityEngine;
using Xunit;

/// <summary>Job 11: a throw recorded by ReplayManager each physics step, saved with the scored frame, loaded and played back.</summary>
public class ReplayTests : GameTest
{
    public ReplayTests()
    {
        LoadGameData();
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        GameParams.gameTypePl = GameType.ONE_PLAYER;
        GameParams.gameType = GAME_TYPE.GT_Bowling;
        GameParams.playerLocation = PLAYER_STATE.THROWING;
        GameParams.OIL_SELECTED = 1;
        GameParams.loadOilMap(GameParams.OIL_SELECTED - 1);
    }

    /// <summary>Ball, pin, dragger and glove of one lane, and a replay manager over them, set as the scene sets them.</summary>
    static ReplayManager Lane(string name, RunPsycsTest psycs, out Transform[] objects)
    {
        var ball = Inactive(name + "Ball");
        ball.AddComponent<Rigidbody>();
        var sounds = new GameObject("Sounds");
        sounds.transform.parent = ball.transform;
        new GameObject("hit_wall").AddComponent<AudioSource>().transform.parent = sounds.transform;
        var pin = Inactive(name + "Pin");
        pin.AddComponent<Rigidbody>();
        var dragger = Inactive(name + "Dragger");
        dragger.tag = "Y";
        var glove = Inactive(name + "Glove");
        glove.AddComponent<Animation>();
        objects = new[] { ball.transform, pin.transform, dragger.transform, glove.transform };
        var rm = Inactive(name + "Replay").AddComponent<ReplayManager>();
        rm.objects = objects;
        rm.velocitySaveID = 0;
        rm.draggerID = 2;
        rm.gloveRender = 3;
        rm.dontDoMirror = new int[0];
        rm.test = psycs;
        rm.aim_points = new[] { new GameObject().transform, new GameObject().transform };
        rm.aim_points[1].position = new Vector3(0, 5, 0);
        rm.sndDescriptions = new[] { new SoundDescription { objType = SoundEvent.ObjType.BALL, sound_id = 5, soundObjName = "hit_wall" } };
        rm.sndObjects = new[] { new SoundObject { objType = SoundEvent.ObjType.BALL, obj_id = 0, recordObj = ball, playObj = ball } };
        return rm;
    }

    [Fact]
    public void RecordedThrowIsSavedWithItsFrameLoadedAndPlayedBack()
    {
        var psycs = Inactive("RunPsycsTest").AddComponent<RunPsycsTest>();
        psycs.oilGenerator = Inactive("Oil").AddComponent<OilMapGenerator>();
        psycs.replayManager = Lane("Rec", psycs, out Transform[] rec);
        psycs.replayPractice = Lane("Practice", psycs, out _);
        ReplayManager recorder = psycs.replayManager;
        var soundManager = rec[0].gameObject.AddComponent<BallSoundManager>();
        soundManager.replayMan = recorder;
        soundManager.ball_hit_wall = rec[0].Find("Sounds").Find("hit_wall").GetComponent<AudioSource>();
        var wall = new GameObject("Wall") { tag = "Wall" };

        // The throw: the ball rolls and spins down the lane, the pin is hit at step 3, the ball touches the wall at step 2.
        recorder.startRecord();
        for (int step = 0; step < 6; step++)
        {
            rec[0].position = new Vector3(0.1f * step, 3f * step, 0.1f);
            rec[0].rotation = Quaternion.Euler(0, 0, 30f * step);
            rec[0].GetComponent<Rigidbody>().velocity = new Vector3(0.5f, 8f, 0);
            rec[0].GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 20);
            rec[2].position = new Vector3(0, -1f + 0.1f * step, 0);
            rec[1].GetComponent<Rigidbody>().isKinematic = step < 3; // the standing pin is still
            if (step >= 3) rec[1].position = new Vector3(0.2f * (step - 2), 18f, 0.1f);
            psycs.FixedUpdate();
            if (step == 2) soundManager.OnCollisionEnter(new Collision { gameObject = wall });
        }
        recorder.stopRecord();
        Assert.Equal(6, recorder.getFrameCount());
        Assert.Equal(new List<int> { 0, 2 }, recorder.getFrame(1).obj_id); // the still pin and the glove are left out

        // The throw is scored; the record is saved under the frame's replay id.
        var info = OnePlayerSession();
        bool switchTurn = false;
        uint replayID = 0;
        mdl_Frame frame = info.ProcessThrow(7, false, new int[10], recorder, true, ref switchTurn, ref replayID);
        Assert.Equal(replayID, frame.replayIDs[0]);

        // The replayer's manager loads the file with the same frames.
        ReplayManager player = Lane("Play", psycs, out Transform[] play);
        player.objects_play = play;
        player.loadRecord(FrameClass.generateFileName(frame.replayIDs[0]), false);
        Assert.Equal(6, player.getFrameCount());
        for (int f = 0; f < 6; f++)
            Assert.Equal(recorder.getFrame(f).positions, player.getFrame(f).positions);

        // Played back step by step: each step moves the objects to the next recorded pose, and plays the wall sound.
        player.playSound = true;
        AudioSource hit = play[0].Find("Sounds").Find("hit_wall").GetComponent<AudioSource>();
        player.playRecorded();
        for (int step = 0; step < 5; step++)
        {
            player.FixedUpdateCall();
            Assert.Equal(player.getFrame(step + 1).positions[0], play[0].position);
            Assert.Equal(step >= 2, hit.isPlaying);
        }
    }
}
