using System.Collections.Generic;
using System.Linq;
using FSerialize;
using Managers;
using Models;
using UnityEngine;
using Utils;
using Xunit;

public class LeaderboardsTests : SocialGameTest
{
    List<mdl_Leaderboard> board, top;
    Leaderboard boardType;
    RATING_TYPE boardTime, topTime;

    public LeaderboardsTests()
    {
        ClearEvents(typeof(LeadeboardManager));
        LeadeboardManager.leaderboardLoad += (l, t, p) => { board = l; boardType = t; boardTime = p; };
        LeadeboardManager.topLeaderboardLoad += (l, p) => { top = l; topTime = p; };
    }

    [Fact]
    public void LeaderboardAndTopPlayersAreRequestedAndRankedFromTheReply()
    {
        StartConnected();
        LeadeboardManager.Init();
        LeadeboardManager.GetLeaderboard(Leaderboard.top_game_3, RATING_TYPE.RT_7D_TIME);
        var req = WaitSent(OperationCodes.CC_LEADERBOARD);
        Assert.Equal(RATING_GET.TG_TOP_TYPE, req.Parameters[1]);
        Assert.Equal(Leaderboard.top_game_3, req.Parameters[2]);
        Assert.Equal(RATING_TYPE.RT_7D_TIME, req.Parameters[3]);
        Send(Reply(OperationCodes.CC_LEADERBOARD, (1, RATING_GET.TG_TOP_TYPE), (2, Leaderboard.top_game_3),
            (3, StringCompressor.CompressString("7,Ann,290,250|9,Bob,0,0|12,Cid,240,180")), (4, RATING_TYPE.RT_7D_TIME)));
        Assert.Equal((Leaderboard.top_game_3, RATING_TYPE.RT_7D_TIME), (boardType, boardTime));
        Assert.Equal(new[] { "Ann", "Bob", "Cid" }, board.Select(b => b.lb_alias));
        Assert.Equal(new[] { 1, 2, 3 }, board.Select(b => b.lb_rank));
        Assert.Equal(new[] { true, false, true }, board.Select(b => b.IsExist));
        Assert.Equal(180, board[2].lb_averadge);

        LeadeboardManager.GetTopPlayer(RATING_TYPE.RT_1D_TIME);
        Assert.Equal(RATING_GET.TG_TOP_PLY, WaitSent(OperationCodes.CC_LEADERBOARD, 2).Parameters[1]);
        Send(Reply(OperationCodes.CC_LEADERBOARD, (1, RATING_GET.TG_TOP_PLY), (2, new byte[0]), (3, RATING_TYPE.RT_1D_TIME)));
        Assert.Empty(top);
        Assert.Equal(RATING_TYPE.RT_1D_TIME, topTime);
    }

    [Fact]
    public void AchievementProgressIsReportedAndServerListIsTakenIntoTheProfile()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        var lam = new GameObject("LeadArch").AddComponent<LeadArchManager>();
        lam.leaderboards = new LeadArchManager.Leaderboard[0];
        lam.archivements = new[]
        {
            new LeadArchManager.Archivement { name = "spare", toReach = 1 },
            new LeadArchManager.Archivement { name = "wins", toReach = 20, incremantal = true },
            new LeadArchManager.Archivement { name = "idle", toReach = 5 },
        };
        PlayerPrefs.SetInt("arch_1__progress", 3);
        PlayerHost.Frames(2); // Start loads the stored progress

        lam.archivements[0].update = 1;
        lam.archivements[1].update = 2;
        lam.updateArchivements();
        PlayerHost.Frames(5);
        var sent = Sent(OperationCodes.CC_ACHIVEMENT);
        Assert.Equal(new[] { (1, 100f), (2, 25f) }, sent.Select(r => ((int)r.Parameters[2], (float)r.Parameters[3])));
        Assert.All(sent, r => Assert.Equal(ACHIVEMENT_SEND_DATA.ASD_SET_CLIENT, r.Parameters[1]));
        Assert.Equal(new[] { "spare", "wins" }, lam.arr.Select(a => a.name));
        Assert.Equal(5, PlayerPrefs.GetInt("arch_1__progress"));

        var fromServer = new Dictionary<int, mdl_Achievement> { { 2, new mdl_Achievement(2) { ach_Progress = 25f } } };
        Send(Reply(OperationCodes.CC_ACHIVEMENT, (1, FastSerialize.Serialize(fromServer)), (2, ACHIVEMENT_SEND_DATA.ASD_GET_ALL)));
        Assert.Equal(25f, PlayerManager.getAchivList()[2].ach_Progress);
    }
}
