/*
 * Tests the tournament manager against a fake online server: a paid search, receiving a bracket,
 * winners advancing through rooms, and the end of the tournament. Other tests cover a search
 * refused for lack of money, stopping then exiting a search, and parsing statistics. They also
 * cover reconnect replies, including ReconnectManager holding the tournament rejoin until a match
 * reconnect answer arrives. Requests are read back with LastRequest or Sent, and replies and
 * events are pushed in with Send. xUnit builds a new instance for each test, so the constructor
 * resets the manager's static search and play flags every time.
 */
using System.Collections.Generic;
using Managers;
using Common;
using Models;
using Utils;
using Xunit;

public class TournamentTests : OnlineGameTest
{
    /// <summary>
    /// Shorthand for the tournament message code used by every request and reply below.
    /// </summary>
    const byte TUR = (byte)SERIAL_NUMBERS.TURNAMENT;

    // No search or tournament is under way when the game starts.
    public TournamentTests() => STurnamentManager.isTurnametnFind = STurnamentManager.isTurnametnPlay = false;

    /// <summary>
    /// Builds seven rooms: room 0 holds players 7 and 8, room 1 holds 9 and 10, room 2 holds 11 and
    /// 12, and room 3 holds 13 and 14. next_index_room is 4 + i / 2, so rooms 0 and 1 lead to room
    /// 4 and rooms 2 and 3 lead to room 5.
    /// </summary>
    static Mdl_STurnament_Data Bracket()
    {
        // Rooms 0-3 feed rooms 4 and 5, whose winners meet in the final room 6.
        var t = new Mdl_STurnament_Data { id = 1 };
        for (int i = 0; i < 4; i++)
            t.turnament_room[i] = new mdl_ST_Room { index = i, players = { 7 + 2 * i, 8 + 2 * i }, next_index_room = 4 + i / 2 };
        t.turnament_room[4] = new mdl_ST_Room { index = 4, next_index_room = 6 };
        t.turnament_room[5] = new mdl_ST_Room { index = 5, next_index_room = 6 };
        t.turnament_room[6] = new mdl_ST_Room { index = 6, isFinalRoom = true };
        return t;
    }

    [Fact]
    public void TournamentSearchStartsPlaysBracketAndEnds()
    {
        // Tournament 1 costs 100, which the 500 coins below cover.
        Config(PARSER_WORK.P_TURN, new Dictionary<int, mdl_Turnament_Date> { [1] = new mdl_Turnament_Date { id = 1, bet = 100 } });
        SignIn(coins: 500);
        int waiting = -1, started = 0, ended = 0;
        var messages = new List<Game_MSG_Type>();
        STurnamentManager.isTurFindStayReciver += n => waiting = n;
        STurnamentManager.isTurStartReciver += () => started++;
        STurnamentManager.turnamentMSG += (type, room, pId, msg) => messages.Add(type);
        STurnamentManager.isTurnamentEnded += () => ended++;

        // The fake server answers the search with a waiting count of 3, which reaches
        // isTurFindStayReciver.
        Server.Answer(TUR, req => Reply(TUR, (1, (int)Tur_Code.T_TRY_SEARCH_TUR), (2, 3)));
        STurnamentManager.StartFindTur(1, COST_TYPE.CT_GAME);
        var search = LastRequest(TUR);
        Assert.Equal(Tur_Code.T_TRY_SEARCH_TUR, search[1]);
        Assert.Equal(1, search[2]);
        Assert.Equal((int)COST_TYPE.CT_GAME, search[3]);
        Assert.True(RunUntil(() => waiting == 3, 10));
        Assert.True(STurnamentManager.isTurnametnFind);

        // The serialized bracket travels in parameter 4 and becomes STurnamentManager.tur.
        Send(Event(TUR, (1, (int)Tur_Code.T_START_TUR), (4, Bracket().Serialize())));
        Assert.Equal(1, started);
        Assert.Equal(7, STurnamentManager.tur.turnament_room.Count);

        // This client (7) wins room 0 and moves on to room 4; player 11 wins room 2 and moves on to room 5.
        Send(Event(TUR, (1, (int)Tur_Code.T_MSG), (2, (int)Game_MSG_Type.WINER_ROOM), (3, 0), (4, 7), (5, 8)));
        Send(Event(TUR, (1, (int)Tur_Code.T_MSG), (2, (int)Game_MSG_Type.WINER_ROOM), (3, 2), (4, 11), (5, 12)));
        Assert.Equal(7, STurnamentManager.tur.turnament_room[0].winer_id);
        Assert.Equal(new[] { 7 }, STurnamentManager.tur.turnament_room[4].players);
        Assert.Equal(new[] { 11 }, STurnamentManager.tur.turnament_room[5].players);
        // The ready request names room 4, where client 7 was placed after winning room 0.
        STurnamentManager.RedyToNextPlay();
        var ready = LastRequest(TUR);
        Assert.Equal(Tur_Code.T_REDY_TO_NEXT_PLAY, ready[1]);
        Assert.Equal(4, ready[2]);

        // A tournament win in final room 6 raises the end event, clears the play flag and drops
        // the bracket.
        Send(Event(TUR, (1, (int)Tur_Code.T_MSG), (2, (int)Game_MSG_Type.WINER_TUR), (3, 6), (4, 7), (5, 7)));
        Assert.Equal(new[] { Game_MSG_Type.WINER_ROOM, Game_MSG_Type.WINER_ROOM, Game_MSG_Type.WINER_TUR }, messages);
        Assert.Equal(1, ended);
        Assert.False(STurnamentManager.isTurnametnPlay);
        Assert.Null(STurnamentManager.tur);
    }

    [Fact]
    public void TournamentSearchNeedsMoneyAndStopsOrExits()
    {
        Config(PARSER_WORK.P_TURN, new Dictionary<int, mdl_Turnament_Date> { [1] = new mdl_Turnament_Date { id = 1, bet = 100, bet1 = 100 } });
        SignIn(coins: 50, chips: 500);
        var codes = new List<STAY_GAME_CODE>();
        STurnamentManager.isTurStayReciver += codes.Add;
        int requests = Server.Requests.Count;
        // With 50 coins against a bet of 100, the search is refused locally with SGC_NO_MONEY and
        // nothing is sent, as the unchanged request count shows.
        STurnamentManager.StartFindTur(1, COST_TYPE.CT_GAME);
        Assert.Equal(new[] { STAY_GAME_CODE.SGC_NO_MONEY }, codes);
        Assert.Equal(requests, Server.Requests.Count);

        // Chips pay for CT_GAME1; a stop while searching asks to stop, and once stopped it exits.
        STurnamentManager.StartFindTur(1, COST_TYPE.CT_GAME1);
        Assert.Equal(Tur_Code.T_TRY_SEARCH_TUR, LastRequest(TUR)[1]);
        Send(Reply(TUR, (1, (int)Tur_Code.T_TRY_SEARCH_TUR), (2, 1)));
        // While searching, a stop sends T_STOP_SEARCH_TUR; once the stop reply clears the search
        // flag, the next stop sends T_EXIT instead.
        STurnamentManager.StopFindTur();
        Assert.Equal(Tur_Code.T_STOP_SEARCH_TUR, LastRequest(TUR)[1]);
        Send(Reply(TUR, (1, (int)Tur_Code.T_STOP_SEARCH_TUR)));
        Assert.False(STurnamentManager.isTurnametnFind);
        STurnamentManager.StopFindTur();
        Assert.Equal(Tur_Code.T_EXIT, LastRequest(TUR)[1]);
    }

    [Fact]
    public void TournamentStatsAndReconnectReplies()
    {
        SignIn();
        int statLoads = 0, canReconnect = -1, cant = 0, rejoined = 0;
        STurnamentManager.turnamentStatisticLoad += () => statLoads++;
        STurnamentManager.isTurnamentCanReconnect += id => canReconnect = id;
        STurnamentManager.cantReconnectTurnament += () => cant++;
        STurnamentManager.isTurReconnectReciver += () => rejoined++;

        STurnamentManager.GetTurnamentStat();
        Assert.Equal(Tur_Code.T_GET_STAT, LastRequest(TUR)[1]);
        // Both strings are compressed. "7;2|9;1" gives id;count pairs for waiting, while "3|5|3"
        // lists ids that are counted, so 3 appears twice and 5 once.
        Send(Reply(TUR, (1, (int)Tur_Code.T_GET_STAT), (2, StringCompressor.CompressString("7;2|9;1")), (3, StringCompressor.CompressString("3|5|3"))));
        Assert.Equal(1, statLoads);
        Assert.Equal(new Dictionary<int, int> { [3] = 2, [5] = 1 }, STurnamentManager.StStat.play_turnament);
        Assert.Equal(new Dictionary<int, int> { [7] = 2, [9] = 1 }, STurnamentManager.StStat.wait_turnament);

        // Id 0 raises cantReconnectTurnament, and id 4 raises isTurnamentCanReconnect with 4.
        Send(Reply(TUR, (1, (int)Tur_Code.T_CAN_RECONNECT), (2, 0)));
        Send(Reply(TUR, (1, (int)Tur_Code.T_CAN_RECONNECT), (2, 4)));
        Assert.Equal((4, 1), (canReconnect, cant));
        STurnamentManager.TryReconnected(true);
        Assert.Equal(true, LastRequest(TUR)[2]);
        // The rejoin reply carries the bracket, which is loaded back into tur.
        Send(Reply(TUR, (1, (int)Tur_Code.T_TRY_RECONNECT), (2, Bracket().Serialize())));
        Assert.Equal(1, rejoined);
        Assert.Equal(7, STurnamentManager.tur.turnament_room.Count);
    }

    [Fact]
    public void TournamentReportedRejoinableIsRejoinedWithTheMatchReconnect()
    {
        SignIn();
        new UnityEngine.GameObject("ReconnectManager").AddComponent<ReconnectManager>();
        // These statics are cleared so nothing is left from an earlier test.
        ReconnectManager.tourneyReconect = null;
        ReconnectManager.request = null;
        // After a drop the server reports tournament 4 to rejoin, then a match in room 5.
        Send(Reply(TUR, (1, (int)Tur_Code.T_CAN_RECONNECT), (2, 4)));
        // Lets two frames pass, then counts every T_TRY_RECONNECT request sent so far.
        int turRequests() { UnityEngine.PlayerHost.Frames(2); return Sent(TUR).FindAll(r => r.Parameters[1].Equals(Tur_Code.T_TRY_RECONNECT)).Count; }
        // The tournament answer alone does not make ReconnectManager send the rejoin.
        Assert.Equal(0, turRequests());
        const byte GAMES = (byte)SERIAL_NUMBERS.GAMES;
        // The match reconnect answer releases both requests: the tournament rejoin and the match
        // rejoin, each sent with true, and the stored tournament is cleared.
        Send(Reply(GAMES, (1, (int)Game_Code.G_TRY_RECONECT), (2, 5), (3, new mdl_Reconnect_Request { room_id = 5 }.Serialize())));
        Assert.Equal(1, turRequests());
        Assert.Equal(true, LastRequest(TUR)[2]);
        Assert.Equal((Game_Code.G_TRY_RECONECT, true), (LastRequest(GAMES)[1], LastRequest(GAMES)[2]));
        Assert.Null(ReconnectManager.tourneyReconect);
    }

    [Fact]
    public void MatchToRejoinAsTheLastReconnectAnswerIsSeenWhenTheAnswersComplete()
    {
        SignIn();
        new UnityEngine.GameObject("ReconnectManager").AddComponent<ReconnectManager>();
        ReconnectManager.request = null;
        int? roomSeen = null;
        // The room is read at the moment the completion event fires, not after the test ends.
        ReconnectManager.reconnectComplite += () => roomSeen = ReconnectManager.request?.room_id;
        // After a drop: no tournament, no split game, then a match in room 5 to rejoin.
        Send(Reply(TUR, (1, (int)Tur_Code.T_CAN_RECONNECT), (2, 0)));
        Send(Reply((byte)SERIAL_NUMBERS.SPLIT_MONEY_WORK, (1, (int)SplitMoneyGame.SMD_NO_GAME_START)));
        Send(Reply((byte)SERIAL_NUMBERS.GAMES, (1, (int)Game_Code.G_TRY_RECONECT), (2, 5), (3, new mdl_Reconnect_Request { room_id = 5 }.Serialize())));
        Assert.Equal(5, roomSeen);
    }
}
