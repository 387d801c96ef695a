using System.Collections.Generic;
using System.Linq;
using Managers;
using Models;
using UnityEngine;
using Xunit;

public class HotSplitsTests : OnlineGameTest
{
    const byte SPLIT = (byte)SERIAL_NUMBERS.SPLIT_MONEY_WORK;

    static object Kind(Dictionary<byte, object> request) => request[1];
    static object Kind(ExitGames.Client.Photon.OperationRequest request) => request.Parameters[1];

    [Fact]
    public void HotSplitsGamePlaysAWaveAndEndsWithStatistics()
    {
        StartConnected();
        // The scene's split-game component, pointed at the lane object (whose lane the player does not build,
        // so its switch to the split lane stops part way; the session info heard the start first).
        var money = new GameObject("ClientGetMoneyManager").AddComponent<ClientGetMoneyManager>();
        money.dataObject = Object.FindObjectOfType<RunPsycsTest>();
        SignIn();
        // After sign-in the game asks for the split statistics and the split game's status.
        var asked = Sent(SPLIT).ConvertAll(Kind);
        Assert.Contains(SplitMoneyGame.SMD_GET_LEVEL_STAT, asked);
        Assert.Contains(SplitMoneyGame.SMD_GET_SPLIT_GAME_STATUS, asked);
        var waves = 0;
        HotSplitsInfo.waveEnded += () => waves++;

        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_GET_ENABLE_PLAYE), (2, 1), (3, 3600), (4, 0)));
        ClientGetMoneyManager.tryStartSplitsGame();
        Assert.Equal(SplitMoneyGame.SMG_GET_F_RANDOM, Kind(LastRequest(SPLIT)));
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_GET_F_RANDOM), (3, 42)));
        Assert.Equal(42, HotSplitsInfo.cGameId);

        // Wave 1 brings splits 0 and 1 of the split table; the first is made (no pins up), the second missed.
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_SET_NEXT), (3, Ids(0, 1)), (4, 1)));
        Assert.Equal(new[] { 0, 1 }, HotSplitsInfo.splitID.ConvertAll(s => s.id));
        Assert.Equal(42, HotSplitsInfo.splitInfo.gameID);
        HotSplitsInfo.reportSplitsState(0, false);
        var set = LastRequest(SPLIT);
        Assert.Equal((SplitMoneyGame.SMD_SET_SPLIT, 0, true), (set[1], set[2], set[3]));
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMD_SET_SPLIT)));
        HotSplitsInfo.reportSplitsState(2, false);
        Assert.Equal(false, LastRequest(SPLIT)[3]);
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMD_SET_SPLIT)));
        Assert.Equal(1, waves);

        // One count per row of the split table (six splits); the final panel sums the session's prizes per wave.
        var stat = new mdl_Split_Money_Statistic { last_level = 1, down_count = { 1, 0, 0, 0, 0, 0 }, throw_count = { 1, 1, 0, 0, 0, 0 }, downSplitId = new List<int> { 1, 0, 0, 0, 0, 0 } };
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_END_SPLIT_GAME), (3, 25), (4, stat.Serialize())));
        Assert.Equal(new List<int> { 1, 0, 0, 0, 0, 0 }, HotSplitsInfo.statCached.down_count);
        Send(Reply((byte)SERIAL_NUMBERS.CONFIG, (1, (int)Common.CONF_WORK.CW_GET_URL), (2, "a|r|p|1,2,3,4;10,20,30,40"), (3, "")));
        var final = new GameObject("BS_SeltenorFinal").AddComponent<BS_SeltenorFinal>();
        UnityEngine.UI.Text text() => new GameObject().AddComponent<UnityEngine.UI.Text>();
        (final.LeftColon, final.Session, final.AllTime, final.RigthColon) = (text(), text(), text(), text());
        (final.buttonBuy, final.buylabel, final.playlabel, final.buttonSomeShit) = (new GameObject(), new GameObject(), new GameObject(), text().gameObject);
        final.FilledCrowns = new[] { 0, 1, 2, 3 }.Select(i => new GameObject().AddComponent<UnityEngine.UI.Image>()).ToArray();
        final.OnOpen();
        Assert.Equal("10", final.Session.text);
        Assert.Equal(0.5f, final.FilledCrowns[0].fillAmount);
    }

    static byte[] Ids(params int[] ids) => FSerialize.FastSerialize.Serialize(new List<int>(ids));

    [Fact]
    public void HotSplitsReconnectContinuesTheGameAndResendsAResultTheServerMissed()
    {
        SignIn();
        new GameObject("ReconnectManager").AddComponent<ReconnectManager>();
        ReconnectManager.splitReconnect = null;
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_GET_F_RANDOM), (3, 42)));
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMG_SET_NEXT), (3, Ids(0, 1)), (4, 1)));
        // Split 0 is made and saved, but the connection drops before the server approves it.
        HotSplitsInfo.reportSplitsState(0, false);
        int sets() { PlayerHost.Frames(2); return Sent(SPLIT).FindAll(r => Kind(r).Equals(SplitMoneyGame.SMD_SET_SPLIT)).Count; }
        Assert.Equal(1, sets());

        // After reconnecting, the status reply names game 42; the same game is continued, not a new one.
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMD_GET_SPLIT_GAME_STATUS), (2, 1), (3, 0), (4, 1), (5, 42), (6, (int)SplitMoneyGameType.SMGT_NORMAL)));
        Assert.Equal(42, ReconnectManager.splitReconnect.gameId);
        ClientGetMoneyManager.tryStartSplitsGame();
        var cont = LastRequest(SPLIT);
        Assert.Equal((SplitMoneyGame.SMD_CONT_GAME, true), (cont[1], cont[2]));

        // The server has no split played yet: the saved result for split 0 is sent again.
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMD_CONT_GAME), (3, Ids(0, 1)), (4, 1), (5, Ids()),
            (6, FSerialize.FastSerialize.Serialize(new List<bool>())), (7, 42)));
        Assert.Equal(2, sets());
        var set = LastRequest(SPLIT);
        Assert.Equal((0, true), (set[2], set[3]));

        // A continue for another game drops the saved session and sends nothing again.
        Send(Reply(SPLIT, (1, (int)SplitMoneyGame.SMD_CONT_GAME), (3, Ids(2)), (4, 2), (5, Ids()),
            (6, FSerialize.FastSerialize.Serialize(new List<bool>())), (7, 43)));
        Assert.Equal(2, sets());
        Assert.Equal(43, HotSplitsInfo.splitInfo.gameID);
        Assert.Equal(new[] { 2 }, HotSplitsInfo.splitInfo.allSplitsPlayed.ConvertAll(x => x.id));
    }
}
