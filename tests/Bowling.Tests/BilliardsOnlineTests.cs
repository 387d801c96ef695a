using System.Collections.Generic;
using Common;
using ExitGames.Client.Photon;
using Managers.Billiards;
using Models;
using UnityEngine;
using Xunit;

public class BilliardsOnlineTests : OnlineGameTest
{
    /// <summary>
    /// Operation code of all match traffic here: requests, replies and events alike.
    /// </summary>
    const byte GAMES = (byte)SERIAL_NUMBERS.GAMES;

    public BilliardsOnlineTests()
    {
        // The billiards build of the game: its config cache is kept under its own game type.
        Connector.curent_game_type = GAME_TYPE.GT_Billiards;
        Config(PARSER_WORK.P_ACHIV, new Dictionary<int, mdl_Achievement_Date>());
        // Room 3's bet of 50 is more than the second test's 40 coins and less than the first
        // test's 100.
        Config(PARSER_WORK.P_ROOM, new Dictionary<int, mdl_Room_Date> { [3] = new mdl_Room_Date { r_id = 3, r_bet = 50 } });
    }

    public override void Dispose()
    {
        Connector.curent_game_type = GAME_TYPE.GT_Bowling;
        base.Dispose();
    }

    /// <summary>
    /// Payload values take keys from 3 upward, so two values land at keys 3 and 4, the same keys
    /// the client's own shot request uses.
    /// </summary>
    static EventData Move(Billiards_MSG_CODE code, params object[] data)
    {
        var e = Event(GAMES, (1, (int)Game_Code.G_SEND_MOVE), (2, (int)code));
        for (int i = 0; i < data.Length; i++) e.Parameters[(byte)(3 + i)] = data[i];
        return e;
    }

    [Fact]
    public void BilliardsMatchFindsOpponentRelaysShotsChatsAndEnds()
    {
        SignIn(id: 7, coins: 100);
        var results = new List<GameResult>();
        var chat = new List<(string, int)>();
        int found = 0, started = 0, sessionEnds = 0;
        BilliardsGameManager.isGameFindReciver += n => found++;
        BilliardsGameManager.isGameStartReciver += () => started++;
        BilliardsGameManager.isGameResult += (r, fail) => results.Add(r);
        BilliardsGameManager.enteredNewMsg += (text, id) => chat.Add((text, id));
        BilliardsGameManager.isSessionEnd += () => sessionEnds++;

        BilliardsGameManager.FindGame(3, COST_TYPE.CT_GAME);
        var find = LastRequest(GAMES);
        Assert.Equal((Game_Code.G_TRY_SEARCH_GAME, 3, (int)COST_TYPE.CT_GAME), (find[1], find[2], find[3]));

        // The server pairs us with player 8; we break.
        var match = new mdl_Match_Player_Data { curent_move_id = 7, ply_id = new List<int> { 7, 8 } };
        // A reply to our search carries the match, whose curent_move_id of 7 is our id; the start
        // event also names 7, and the turn is ours after it.
        Send(Reply(GAMES, (1, (int)Game_Code.G_REDY_TO_GAME), (2, match.Serialize())));
        Send(Event(GAMES, (1, (int)Game_Code.G_START_PLAY), (2, 7), (3, false)));
        Assert.Equal((1, 1), (found, started));
        Assert.True(BilliardsGameManager.isMyTurn);

        // Our shot goes out as text vectors; the opponent's shot comes back the same way.
        BilliardsGameManager.CallShotCueBall(new Vector3(0.5f, 0, -1.25f), new Vector3(0, 0, 12.5f));
        var shot = LastRequest(GAMES);
        Assert.Equal((Game_Code.G_SEND_MOVE, Billiards_MSG_CODE.CallShotCueBall), (shot[1], shot[2]));
        // The turn goes to player 8, the opponent, so ours ends.
        Send(Event(GAMES, (1, (int)Game_Code.G_TURN_MAKE), (2, 8)));
        Assert.False(BilliardsGameManager.isMyTurn);
        (Vector3 pos, Vector3 force) theirs = default;
        BilliardsGameManager.OnShotCueBall += (p, f) => theirs = (p, f);
        // Our own request's vector texts come back as the opponent's move, so the check shows that
        // the text form decodes to the vectors it was made from.
        Send(Move(Billiards_MSG_CODE.CallShotCueBall, shot[3], shot[4]));
        Assert.Equal((new Vector3(0.5f, 0, -1.25f), new Vector3(0, 0, 12.5f)), theirs);

        // The opponent's chat text reaches the game with its sender; the result, then the session's end.
        Send(Event(GAMES, (1, (int)Game_Code.G_CHAT_MSG), (2, "nice shot"), (3, 8)));
        Assert.Equal(new[] { ("nice shot", 8) }, chat);
        // The end event names 7, our id, and the result is a WIN.
        Send(Event(GAMES, (1, (int)Game_Code.G_END_PLAY), (2, 7), (3, false)));
        Assert.Equal(new[] { GameResult.WIN }, results);
        Send(Event(GAMES, (1, (int)Game_Code.G_END_SESSION)));
        Assert.Equal(1, sessionEnds);
    }

    [Fact]
    public void BilliardsSearchNeedsTheRoomBetAndReportsStayCodes()
    {
        SignIn(coins: 40);
        var stay = new List<STAY_GAME_CODE>();
        BilliardsGameManager.isGameFindStayReciver += stay.Add;
        int before = Server.Requests.Count;
        BilliardsGameManager.FindGame(3, COST_TYPE.CT_GAME);
        UnityEngine.PlayerHost.Frames(2);
        // No request leaves: 40 coins are below room 3's bet of 50.
        Assert.Equal(before, Server.Requests.Count);
        Send(Reply(GAMES, (1, (int)Game_Code.G_STAY_PLAY_CODE), (2, (int)STAY_GAME_CODE.SGC_NO_MONEY)));
        Assert.Equal(new[] { STAY_GAME_CODE.SGC_NO_MONEY, STAY_GAME_CODE.SGC_NO_MONEY }, stay);
    }
}
