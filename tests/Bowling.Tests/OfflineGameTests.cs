using UnityEngine;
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
        info = new GameObject("InfoScreenManager").AddComponent<InfoScreenManager>();
        info.loadSession(InfoScreenManager.localSessionPl1, InfoScreenManager.localSessionPl2);
        info.session_pl2.getLastGame().endOfGame = true;
        info.isFirstPlayer = true;
    }

    public override void Dispose()
    {
        GameParams.gameType = GAME_TYPE.GT_Bowling;
        base.Dispose();
    }

    bool Throw(int down, bool foul = false)
    {
        bool switchTurn = false;
        uint replayID = 0;
        info.ProcessThrow(down, foul, new int[10], null, true, ref switchTurn, ref replayID);
        return switchTurn;
    }

    [Fact]
    public void TenPinGameIsScoredThrowByThrowAndSaved()
    {
        Game game = info.session_pl1.getLastGame();
        Assert.Equal(12, game.FRAME_COUNT);
        Throw(10);                   // strike
        Throw(7); Throw(3);          // spare
        Throw(4); Throw(2);          // open
        Assert.Equal(20, game.frames[0].frameModel.score);
        Assert.Equal(34, game.frames[1].frameModel.score);
        Assert.Equal(40, game.frames[2].frameModel.score);
        Throw(5, true); Throw(0);    // foul on the first ball
        Assert.True(game.frames[3].frameModel.isFoul[0]);
        for (int f = 4; f < 9; f++) { Throw(0); Throw(0); }
        Assert.False(game.endOfGame);
        Throw(10); Throw(10); Throw(10); // tenth frame strike and two bonus balls
        Assert.True(game.endOfGame);
        Assert.Equal(45 + 30, game.getScore());
        Throw(10); // the game is over: ignored
        Assert.Equal(75, game.getScore());

        // Each throw saved the game to its file; the game read back has the same frames.
        var saved = new Game(12);
        foreach (string f in System.IO.Directory.GetFiles(Application.persistentDataPath, "game_*.gm"))
        {
            var g = new Game(12);
            g.loadGame(System.IO.Path.GetFileName(f));
            if (g.frames[0].frameModel.isThrough[0]) saved = g;
        }
        Assert.Equal(75, saved.getScore());
        Assert.True(saved.frames[1].frameModel.isSpare);
        Assert.True(saved.frames[3].frameModel.isFoul[0]);
    }
}
