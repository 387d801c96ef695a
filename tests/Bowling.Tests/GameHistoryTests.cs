using UnityEngine;
using Xunit;

/// <summary>Job 10: played games kept in session files (a match's frames as the server settles them), counted in the play-now
/// statistics; practice positions kept in the practice session.</summary>
public class GameHistoryTests : GameTest
{
    public GameHistoryTests()
    {
        LoadGameData();
        GameParams.gameTypePl = GameType.ONE_PLAYER;
        GameParams.gameType = GAME_TYPE.GT_Bowling;
    }

    public override void Dispose()
    {
        OfflinePracticeInfo.leftReplayCount = 20;
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        base.Dispose();
    }

    [Fact]
    public void MatchGameIsKeptInTheSessionFileAndCountedInStatistics()
    {
        GameParams.setGameModeSubmode(GameModes.COMPETE, GameSubMode.MODE1);
        var info = OnePlayerSession(match: true);
        Throw(info, 8, false, 3, 10); Throw(info, 2); // the 3-10 split, converted
        Throw(info, 10); // strike
        Throw(info, 4); Throw(info, 2); // open
        Throw(info, 0, true); Throw(info, 0); // foul
        for (int f = 4; f < 10; f++) { Throw(info, 0); Throw(info, 0); }
        Game played = info.session_pl1.getLastGame();
        Assert.True(played.endOfGame);
        Assert.Equal(42, played.getScore());

        // Each throw saved the session and its game; the match session reads back from its files.
        var again = new GameObject("InfoScreenManager2").AddComponent<InfoScreenManager>();
        again.loadRemoteSession();
        Assert.Equal(1, again.session_pl1.Count());
        Game loaded = again.session_pl1.getLastGame();
        Assert.True(loaded.endOfGame);
        Assert.Equal(42, loaded.getScore());
        Assert.True(loaded.frames[0].frameModel.isSplit);

        // The play-now statistics panel: games, total, average, splits, converted, open frames, spares, strikes, fouls.
        var stats = new GameObject("Stats").AddComponent<BS_PlayNowOnePlayerStats>();
        stats.infoManager = again;
        stats.Colon = new GameObject("Colon").AddComponent<UnityEngine.UI.Text>();
        stats.OnOpen();
        Assert.Equal(new[] { "1", "42", "42", "1", "1", "8", "1", "1", "1" }, stats.Colon.text.Split(System.Environment.NewLine));
    }

    [Fact]
    public void MatchFrameFromTheServerReplacesTheLocalOneAndTheGameIsRescored()
    {
        GameParams.setGameModeSubmode(GameModes.COMPETE, GameSubMode.MODE1);
        var info = OnePlayerSession(match: true);
        Game game = info.session_pl1.getLastGame();
        Throw(info, 7); Throw(info, 2); Throw(info, 5); // frame 1 open, frame 2 under way
        game.frames[0].frameModel.replayIDs[0] = 1234u; // the local throw's recording

        // The server's frame 1, as H2HManager hands it on: a spare, where the second ball was counted locally as 2.
        var fromServer = new FrameClass(FrameType.TWO_THROUGHT, 1);
        fromServer.frameModel.isThrough[0] = fromServer.frameModel.isThrough[1] = true;
        (fromServer.frameModel.throught_num[0], fromServer.frameModel.throught_num[1], fromServer.frameModel.isSpare) = (7, 3, true);
        var log = Logged(() => info.newFrameRecived(fromServer, true, false));
        Assert.Contains("AppMetrica event FRAME_SCORE_ERROR_1", log); // the differing second ball is reported
        Assert.Same(fromServer, game.frames[0]);
        Assert.Equal(1234u, fromServer.frameModel.replayIDs[0]);
        Assert.False(game.frames[1].frameModel.isThrough[0]); // the frames after it start over
        Assert.Equal(-1, game.frames[0].frameModel.score); // the spare waits for its bonus ball
        Throw(info, 4);
        Assert.Equal(14, game.frames[0].frameModel.score);

        // Outside a match the local frames stay.
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        info.newFrameRecived(new FrameClass(FrameType.TWO_THROUGHT, 1), true, false);
        Assert.Same(fromServer, game.frames[0]);
    }

    [Fact]
    public void PracticePositionsAreKeptInThePracticeSession()
    {
        GameParams.setGameModeSubmode(GameModes.TRAIN, GameSubMode.MODE1);
        OfflinePracticeInfo.prType = OfflinePracticeInfo.PracticeType.MANUAL;
        OfflinePracticeInfo.practiceInfo = new SplitSessionInfo(OfflinePracticeInfo.PRACTICE_SESSION_STORE_MAN);
        OfflinePracticeInfo.positionsPlayed = OfflinePracticeInfo.positionsHit = 0;
        OfflinePracticeInfo.ComputerThrought = false;
        OfflinePracticeInfo.leftReplayCount = 2;
        KegsAwailable split310 = GameParams.splits[0], split710 = GameParams.splits[7];

        // As the throw end reports a practice throw: its replay and pins left, then the position's result.
        void Throw(KegsAwailable position, byte[] replay, params int[] upPins)
        {
            int[] up = new int[10];
            upPins.CopyTo(up, 0);
            OfflinePracticeInfo.AddReplayRecord(replay, up, false, position);
            OfflinePracticeInfo.reportSplitsState(upPins.Length, false, position);
        }
        Throw(split310, new byte[] { 1, 2, 3 });  // converted
        Throw(split710, new byte[0], 7);          // missed, pin 7 stays
        Assert.Equal(2, OfflinePracticeInfo.positionsPlayed);
        Assert.Equal(1, OfflinePracticeInfo.positionsHit);
        Assert.Equal(2, OfflinePracticeInfo.positionsPlayedAllTime);
        Assert.Equal(OfflinePracticeInfo.PracticeStates.AFTER_THROUGHT, OfflinePracticeInfo.practiceState);

        var stored = new SplitSessionInfo(OfflinePracticeInfo.PRACTICE_SESSION_STORE_MAN);
        stored.load();
        Assert.Equal(new[] { (0, true), (7, false) }, stored.allSplitsPlayed.ConvertAll(s => (s.id, s.state)));
        uint firstReplay = stored.frameClass[0].frameModel.replayIDs[0];
        Assert.True(ReplayManager.existsReplay(FrameClass.generateFileName(firstReplay)));
        Assert.Equal(0u, stored.frameClass[1].frameModel.replayIDs[0]);
        Assert.True(stored.frameClass[1].frameModel.kegsUpAfterThrough[0].kegsUp[6]);   // pin 7 left
        Assert.Equal(split710.kegs, stored.frameClass[1].frameModel.kegsUpAfterThrough[1].kegsUp);

        // Only the newest positions are kept; the replay of a dropped one is deleted.
        Throw(split310, new byte[] { 4 });
        stored.load();
        Assert.Equal(new[] { 7, 0 }, stored.allSplitsPlayed.ConvertAll(s => s.id));
        Assert.Equal(2, stored.frameClass.Count);
        Assert.False(ReplayManager.existsReplay(FrameClass.generateFileName(firstReplay)));
    }
}
