/*
 * Tests that config pieces are downloaded, parsed, cached and restored, using a local game server
 * and direct replies. Piece gives the version and payload the server sends for each piece. The
 * first test waits for all 14 op-4 requests, checks which versions are asked for and runs
 * AssertParsed. It then clears the parsed statics and restarts against a server that reports no
 * new pieces, so the second AssertParsed can only pass from the cache. The other two tests pass
 * replies straight to a PhotonBase, with no connection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;
using FSerialize;
using Managers;
using Models;
using Parser;
using UnityEngine;
using Xunit;

/// <summary>Job 5: the config pieces downloaded after the API check, parsed, cached and restored.</summary>
public class ConfigTests : ClientGameTest
{
    /// <summary>
    /// Returns (version, payload) for a piece. The versions 3, 4, 5, 6 and 2 are the ones the
    /// second start must send back as cached. Pieces not listed get (0, null).
    /// </summary>
    static (int, byte[]) Piece(PARSER_WORK piece)
    {
        switch (piece)
        {
            case PARSER_WORK.P_ACHIV: return (3, Achievements(1, 2));
            case PARSER_WORK.P_ROOM: return (4, FastSerialize.Serialize(new Dictionary<int, mdl_Room_Date> { { 7, new mdl_Room_Date { r_id = 7, r_bet = 100 } } }));
            // Only item 40 is CT_REAL with a google_link, so GetProductList returns just
            // "pack.coins". Item 41 is second in the list, so ShopIndex[41] is 1.
            case PARSER_WORK.P_SHOP:
                return (5, FastSerialize.Serialize(new List<mdl_Shop_Item>
                {
                    new mdl_Shop_Item { itm_id = 40, cost_type = COST_TYPE.CT_REAL, google_link = "pack.coins" },
                    new mdl_Shop_Item { itm_id = 41, cost_type = COST_TYPE.CT_GAME },
                }));
            case PARSER_WORK.p_LOCAL: return (6, Text("local texts"));
            case PARSER_WORK.p_QUESTION:
                return (2, Text("<questions><question qid=\"9\" group=\"1\" at=\"0\"><t>Which pin?</t><t>Welcher Pin?</t></question></questions>"));
            // The first entry (t 0) is read back from the STROKER table and the second (t 2) from
            // the CRANKER table. No entry has t 1, so the TWEENER table is left empty but still
            // exists.
            case PARSER_WORK.p_STYLE:
                return (2, Text("<styles><style lvl=\"1\" t=\"0\" shots=\"10\" axis_tilt=\"5.5\" axis_rotation=\"20\" rpm=\"300\"/>" +
                                "<style lvl=\"1\" t=\"2\" shots=\"10\" axis_tilt=\"15\" axis_rotation=\"60\" rpm=\"450\"/></styles>"));
            case PARSER_WORK.p_STATS: return (2, Text("<stats><stat id=\"1\" strength=\"1.5\" speed=\"2\"/></stats>"));
            default: return (0, null);
        }
    }

    [Fact]
    public void ConfigDownloadParsesEachPieceInOrderAndRestoresItFromCache()
    {
        int done = 0;
        // Counts isAllConfigParse calls. The assertion below expects exactly one call for a full
        // download.
        ConfigManager.isAllConfigParse += () => done++;
        StartServer();
        AnswerConfig(Piece);
        StartGame(0);
        // The daily reward piece marks the last one (emoji) ready too, so all 14 requests are waited for.
        Assert.True(RunUntil(() => ConfigManager.IsAllConfigParseDone && Sent(4).Count == 14, ConnectFrames));

        // Parameters[2] holds the requested piece and Parameters[3] holds the version the client
        // already has.
        var asked = Sent(4).Where(r => (CONF_WORK)r.Parameters[1] == CONF_WORK.CW_GET_CF).ToList();
        Assert.Equal(new[] { PARSER_WORK.P_ACHIV, PARSER_WORK.P_ROOM, PARSER_WORK.P_SHOP, PARSER_WORK.P_TURN, PARSER_WORK.P_OIL, PARSER_WORK.p_LOCAL,
            PARSER_WORK.p_SPRIZE, PARSER_WORK.p_QUESTION, PARSER_WORK.p_STYLE, PARSER_WORK.p_STATS, PARSER_WORK.P_DAILY_REWARD, PARSER_WORK.P_EMOJI },
            asked.Select(r => (PARSER_WORK)r.Parameters[2]));
        // Nothing cached yet: version 0 asked for, except the local texts, which ship with the game (version 1).
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 }, asked.Select(r => (int)r.Parameters[3]));
        Assert.Equal(1, done);
        Assert.Equal("http://127.0.0.1/ava", ConfigManager.SS_SERVER_URL_AVATAR);
        Assert.Equal(new[] { 3, 4 }, ConfigManager.SMG_SPLIT_PRIZE_MONEY1);
        AssertParsed();
        // Parsing the room piece also sets up a zero counter for room 7.
        Assert.Equal(0, RoomParser.RoomCurentCounter[7]);
        Assert.Equal(new[] { "pack.coins" }, ConfigManager.GetProductList());

        // Next start: the cached pieces are restored before the server answers, which now reports them unchanged.
        PlayerHost.Quit();
        // Every table below is set to null or emptied, so the second AssertParsed can only pass if
        // the values are restored from the cache.
        PlayerHost.Reset();
        ResetStatics();
        typeof(ConfigManager).GetProperty("AchievementsData").SetValue(null, null);
        typeof(ConfigManager).GetProperty("ShopItems").SetValue(null, null);
        typeof(ConfigManager).GetProperty("GameQuestions").SetValue(null, null);
        StyleParser.style_dic = null;
        StatsParser.stats_dic = null;
        RoomParser.room_date_dic = new Dictionary<int, mdl_Room_Date>();
        StartServer();
        // Every piece now comes back as (0, null), meaning the cached copy is still current.
        AnswerConfig(piece => (0, null));
        StartGame(0);
        Assert.True(RunUntil(() => ConfigManager.IsAllConfigParseDone && Sent(4).Count == 14, ConnectFrames));
        asked = Sent(4).Where(r => (CONF_WORK)r.Parameters[1] == CONF_WORK.CW_GET_CF).ToList();
        // Pieces that Piece served are now asked for at the version it gave them, and local texts
        // at 6 instead of the shipped 1. Pieces it never served stay at 0.
        Assert.Equal(new[] { 3, 4, 5, 0, 0, 6, 0, 2, 2, 2, 0, 0 }, asked.Select(r => (int)r.Parameters[3]));
        AssertParsed();
    }

    /// <summary>
    /// Checks one value from each piece that Piece fills in. Both starts use it, so the values must
    /// match whether they came from the download or from the cache.
    /// </summary>
    static void AssertParsed()
    {
        Assert.Equal(new[] { 1, 2 }, ConfigManager.AchievementsData.Keys.OrderBy(k => k));
        Assert.Equal(100, RoomParser.GetRoomForId(7).r_bet);
        Assert.Equal(1, ConfigManager.ShopIndex[41]);
        Assert.Equal(COST_TYPE.CT_GAME, ConfigManager.getShopItemById(41).cost_type);
        Assert.Equal("local texts", ConfigManager.Local);
        var question = ConfigManager.GameQuestions.Single();
        Assert.Equal(9, question.ID);
        // Locale 1 picks the second t element of the question, the German text.
        Assert.Equal("Welcher Pin?", question.GetQuestionByLocale((LOCALE_DATA)1));
        Assert.Equal(5.5f, StyleParser.style_dic[SpinType.STROKER][1].axisTilt);
        Assert.Equal(450f, StyleParser.style_dic[SpinType.CRANKER][1].RPM);
        Assert.Empty(StyleParser.style_dic[SpinType.TWEENER]);
        Assert.Equal(1.5f, StatsParser.stats_dic[1].strength);
    }

    [Fact]
    public void MalformedUrlAndCoefficientRepliesReportErrorAndKeepValues()
    {
        var errors = new List<int>();
        ConfigManager.IsConfigParseError += errors.Add;
        // A PhotonBase over a new Connector, so replies can be passed to OnOperationResponse
        // without a network.
        var server = new PhotonBase(new GameObject("Connector").AddComponent<Connector>());

        // Four pipe-separated fields. The first, third and fourth are read into
        // REPAIR_PRICE_PERCENT_GOLD, COIN_TO_CHIPS and CLIENT_QUEST_CHECK_INTERVAL.
        server.OnOperationResponse(Reply(4, (1, CONF_WORK.CW_GAME_COEF), (2, "0.01|0.05|500|12")));
        Assert.Equal(0.01f, ConfigManager.REPAIR_PRICE_PERCENT_GOLD);
        Assert.Equal(500f, ConfigManager.COIN_TO_CHIPS);
        Assert.Equal(12, ConfigManager.CLIENT_QUEST_CHECK_INTERVAL);
        // The third field "x" does not parse. The first field still updates to 0.02, but the third
        // and fourth keep 500 and 12 instead of taking 13, and error 10 is raised.
        server.OnOperationResponse(Reply(4, (1, CONF_WORK.CW_GAME_COEF), (2, "0.02|0.06|x|13")));
        Assert.Equal(0.02f, ConfigManager.REPAIR_PRICE_PERCENT_GOLD);
        Assert.Equal(500f, ConfigManager.COIN_TO_CHIPS);
        Assert.Equal(12, ConfigManager.CLIENT_QUEST_CHECK_INTERVAL);

        // The avatar URL is still taken from the first field, yet this reply raises a second error
        // 10, which gives the two entries checked below.
        server.OnOperationResponse(Reply(4, (1, CONF_WORK.CW_GET_URL), (2, "http://a/ava|http://a/rep"), (3, "")));
        Assert.Equal("http://a/ava", ConfigManager.SS_SERVER_URL_AVATAR);
        Assert.Equal(new[] { 10, 10 }, errors);
    }

    [Fact]
    public void DotDecimalsFromTheServerReadTheSameOnACommaDecimalDevice()
    {
        // Makes comma the decimal separator and dot the group separator. Culture-dependent parsing
        // would then read "0.01" and "5.5" differently, so passing shows these parsers do not
        // follow the current culture.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = comma;
        var server = new PhotonBase(new GameObject("Connector").AddComponent<Connector>());

        server.OnOperationResponse(Reply(4, (1, CONF_WORK.CW_GAME_COEF), (2, "0.01|0.05|500|12")));
        Assert.Equal(0.01f, ConfigManager.REPAIR_PRICE_PERCENT_GOLD);
        // Init comes before Parse, as in the download path, so style_dic is set up before entries
        // are added.
        StyleParser.Init(); // as the server's config piece is parsed
        StyleParser.Parse("<styles><style lvl=\"1\" t=\"0\" shots=\"10\" axis_tilt=\"5.5\" axis_rotation=\"20\" rpm=\"300\"/></styles>");
        Assert.Equal(5.5f, StyleParser.style_dic[SpinType.STROKER][1].axisTilt);
    }
}
