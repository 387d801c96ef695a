using System.Collections.Generic;
using Common;
using ExitGames.Client.Photon;
using FSerialize;
using Managers.Bowling;
using Models;
using UnityEngine;
using Xunit;

public class HeadToHeadTests : OnlineGameTest
{
    const byte GAMES = (byte)SERIAL_NUMBERS.GAMES;

    static EventData Game(Game_Code code, params object[] data)
    {
        var e = Event(GAMES, (1, (int)code));
        for (int i = 0; i < data.Length; i++) e.Parameters[(byte)(2 + i)] = data[i];
        return e;
    }

    static mdl_Match_Player_Data_UPD Scores(params int[] points)
    {
        var u = new mdl_Match_Player_Data_UPD();
        u.playr_in_game_point.AddRange(points);
        return u;
    }

    /// <summary>Signs in as player 7 and runs a match with player 8 up to its start, our turn first.</summary>
    void StartMatch(List<string> log)
    {
        Config(PARSER_WORK.P_ROOM, new Dictionary<int, mdl_Room_Date> { [3] = new mdl_Room_Date { r_id = 3, r_bet = 50, r_frame_count = 3 } });
        // Our listeners come first: the scene's own ones (menu, popups) lack the objects the player does not build.
        BowlingGameManager.isGameFindStayReciver += c => log.Add("stay " + c);
        BowlingGameManager.isGameFindReciver += frames => log.Add("found " + frames);
        BowlingGameManager.isGameStartReciver += () => log.Add("start");
        BowlingGameManager.isMyTurnNow += () => log.Add("my turn");
        BowlingGameManager.notMyTurnNow += () => log.Add("their turn");
        BowlingGameManager.isTurnIn += (player, frame, f, tse, end) => log.Add("turn of " + player + " frame " + frame + " " + tse);
        BowlingGameManager.gameTimeReciver += (time, status, start) => log.Add("time " + time + "/" + start + " " + status);
        BowlingGameManager.enteredNewMsg += (text, player) => log.Add(player + ": " + text);
        BowlingGameManager.isGameResult += (result, fail) => log.Add("result " + result);
        BowlingGameManager.endgame += () => log.Add("end");
        BowlingGameManager.opponent_vote += vote => log.Add("opponent vote " + vote);
        BowlingGameManager.rematchStarted += (state, player) => log.Add("rematch " + state);
        BowlingGameManager.isOpponentLeft += player => log.Add("left " + player);
        SignIn(id: 7, coins: 100);
        BowlingGameManager.IsChallengeGame = false;

        // The lobby's room button: find a game in room 3 for coins.
        BowlingGameManager.FindGame(3, COST_TYPE.CT_GAME);
        var find = LastRequest(GAMES);
        Assert.Equal((Game_Code.G_TRY_SEARCH_GAME, 3, (int)COST_TYPE.CT_GAME), (find[1], find[2], find[3]));
        Send(Reply(GAMES, (1, (int)Game_Code.G_STAY_PLAY_CODE), (2, (int)STAY_GAME_CODE.SGC_STAY)));
        Assert.True(BowlingGameManager.isSerchingForGame);

        var match = new mdl_Match_Player_Data { room_id = 3, curent_move_id = -1, ply_id = { 7, 8 }, ply_Alias = { "me", "them" }, playr_in_game_point = { 0, 0 } };
        Send(Reply(GAMES, (1, (int)Game_Code.G_REDY_TO_GAME), (2, match.Serialize())));
        Assert.False(BowlingGameManager.isSerchingForGame);
        Assert.Equal(1, BowlingGameManager.getOurPlayerNumber());
        BowlingGameManager.readyForAGame();
        Assert.Equal(Game_Code.G_READY_GAME, LastRequest(GAMES)[1]);
        Send(Game(Game_Code.G_START_PLAY, 7, true));
        Assert.True(BowlingGameManager.IsGameStart);
    }

    [Fact]
    public void HeadToHeadMatchRunsFromFindGameToResultAndRematchVote()
    {
        var log = new List<string>();
        StartMatch(log);
        Send(Game(Game_Code.G_TIME_SEND, (int)Game_Status.GS_THROW, 15, 20));
        Assert.True(BowlingGameManager.isMyTurn());

        // Our throw: pins 3, 7 and 10 stay up. It goes out once its replay upload has ended; no replay server
        // answers here, so it names no replay.
        BowlingGameManager.RedyToTurn();
        Assert.Equal(Game_Code.G_TURN_REDY, LastRequest(GAMES)[1]);
        var frame = new mdl_Frame { frameNumber = 0 };
        H2HManager.sendThrowData(7, frame, false, new[] { 3, 7, 10 }, new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, new byte[] { 1, 2, 3 }, 42u, new List<Vector3> { Vector3.zero, new Vector3(0, 0, 18f) });
        Assert.True(RunUntil(() => Sent(GAMES).Exists(r => r.Parameters[1].Equals(Game_Code.G_TURN_SEND)), 2000));
        var sent = LastRequest(GAMES);
        var through = new mdl_Client_Through().BeckDeSerialize<mdl_Client_Through>((byte[])sent[2]) as mdl_Client_Through;
        Assert.Equal(7, through.ct_downPins);
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 1 }, through.ct_up_pin_array);
        Assert.Equal("", through.replayUrl);
        Assert.Equal("0;0;0|0;0;18", (string)sent[3]);

        // The server scores our throw and gives the turn to player 8, who chats.
        Send(Game(Game_Code.G_TURN_SEND, 8, FastSerialize.SerializeToStr(Scores(7, 0)), 0, new mdl_Frame { frameNumber = 0 }.Serialize(), 7, (int)TURN_STATUS_EV.TSE_TURN, false));
        Assert.False(BowlingGameManager.isMyTurn());
        Assert.Equal(new List<int> { 7, 0 }, BowlingGameManager.MachDate.playr_in_game_point);
        Send(Game(Game_Code.G_CHAT_MSG, "thanks", 8));

        // Player 8 wins; the rematch vote opens, once.
        Send(Game(Game_Code.G_END_PLAY, 8, false, FastSerialize.Serialize(Scores(120, 135))));
        Assert.Equal(new List<int> { 120, 135 }, BowlingGameManager.MachDate.playr_in_game_point);
        BowlingGameManager.ReGameVoite(true);
        Assert.Equal((Game_Code.G_VOITE, 1), (LastRequest(GAMES)[1], LastRequest(GAMES)[2]));
        int requests = Server.Requests.Count;
        BowlingGameManager.ReGameVoite(true);
        PlayerHost.Frames(2);
        Assert.Equal(requests, Server.Requests.Count);
        Send(Game(Game_Code.G_OPPONENT_VOTE, true));
        BowlingGameManager.rematchState(true);
        Assert.Equal((Game_Code.G_WANT_REMATCH, true), (LastRequest(GAMES)[1], LastRequest(GAMES)[2]));
        Send(Reply(GAMES, (1, (int)Game_Code.G_REMATCH_STATE), (2, (int)REMATCH_STATE.REMATCH_STARTED), (3, 8)));

        Assert.Equal(new[]
        {
            "stay SGC_STAY", "found 3", "start", "my turn", "time 15/20 GS_THROW",
            "turn of 7 frame 0 TSE_TURN", "their turn",
            "8: thanks", "result LOOSE", "end", "opponent vote True", "rematch REMATCH_STARTED",
        }, log);
    }

    [Fact]
    public void HeadToHeadOpponentLeftEndsTheMatch()
    {
        var log = new List<string>();
        StartMatch(log);
        Send(Game(Game_Code.G_DISCONNECT_PLY, 8));
        Assert.True(BowlingGameManager.IsGameStart);
        Send(Game(Game_Code.G_OPPONENT_LEFT, 8));
        Assert.Equal("left 8", log[^1]);
        Assert.False(BowlingGameManager.IsGameStart);
        Assert.False(BowlingGameManager.isGameFind);
        Assert.False(BowlingGameManager.isMyTurn());
        Assert.True(BowlingGameManager.MachDate.isMatchEnded);
    }
}
