/*
 * Tests replay traffic over HTTP against a LocalHttp server. It covers the upload of a throw's
 * replay and the address that goes out with the turn, the download of an opponent's replay named
 * in a server event, and the share manager's upload, load by hash and listing. The constructor
 * clears NetworkReplayManager's static upload and download flags and subscribes to
 * BowlingGameManager.replayLoadedEvt; Dispose unsubscribes before the base teardown and disposes
 * the server last. Each test calls Connect first. Requests are read back from http.Requests, and
 * answers are set in http.Answers keyed by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Managers;
using Managers.Bowling;
using Models;
using Structures;
using UnityEngine;
using Xunit;

public class ReplayNetworkTests : SocialGameTest
{
    /// <summary>
    /// xUnit creates a new test-class instance for each test, so each test gets its own local
    /// server and its own list of loaded replays.
    /// </summary>
    readonly LocalHttp http = new LocalHttp();
    readonly List<byte[]> loaded = new List<byte[]>();
    /// <summary>
    /// Kept in a field so that Dispose can remove this same delegate; a new lambda there would not
    /// match it.
    /// </summary>
    readonly ReplayLoadEventHandler onLoaded;

    public ReplayNetworkTests()
    {
        // Both flags are static, so they are reset here and each test starts with no transfer
        // marked in progress.
        NetworkReplayManager.uploadingReplay = NetworkReplayManager.downloadingReplay = false;
        onLoaded = b => loaded.Add(b);
        BowlingGameManager.replayLoadedEvt += onLoaded;
    }

    public override void Dispose()
    {
        BowlingGameManager.replayLoadedEvt -= onLoaded;
        base.Dispose();
        http.Dispose();
    }

    void Connect()
    {
        // Player id 42 later appears in the uploaded replay's file name.
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        var config = ProjectConfiguration.Instance.ConfigurationData;
        // Set on the live configuration data after connecting, so the replay managers build their
        // URLs from the local server's root.
        config.ReplayUpload = http.Root + "upload";
        config.ReplayDownload = http.Root + "replays/";
    }

    [Fact]
    public void ThrowReplayIsUploadedAndTheThrowGoesOutWithItsAddress()
    {
        Connect();
        int oil = GameParams.GetSetting(SettingType.CHANGE_OIL);
        // The arguments are chosen so that each one can be found again in the form body and in the
        // file name checked below.
        BowlingGameManager.SendThrow(7, new mdl_Frame(), false, new[] { 1, 0, 0, 1, 0, 0, 0, 0, 0, 1 }, Enumerable.Repeat(1, 10).ToArray(),
            new byte[] { 9, 8, 7 }, new List<int> { 2 }, new List<int> { 11, 3 }, 1234u, new List<Vector3> { Vector3.zero });
        http.WaitAnswered();
        var (path, body) = http.Requests.Single();
        Assert.Equal("/upload", path);
        foreach (var field in new[] { "ballid", "oilid", "kegsdown", "playerid", "unixtime", "startpattern", "endpattern" }) Assert.Contains("name=" + field, body);
        // The pin array is joined into digits in the form body, and the replay bytes 9, 8, 7
        // appear there raw.
        Assert.Contains("1001000001", body);
        Assert.Contains("\u0009\u0008\u0007", body);

        // The turn message holds a serialized mdl_Client_Through, whose replayUrl is checked
        // against the download root.
        var req = WaitSent(OperationCodes.CC_GAME);
        Assert.Equal(Game_Code.G_TURN_SEND, req.Parameters[1]);
        var through = new mdl_Client_Through().BeckDeSerialize<mdl_Client_Through>((byte[])req.Parameters[2]) as mdl_Client_Through;
        // Traced from the arguments: 11 is the first of {11, 3}, then the oil setting, the ten 1s
        // joined, the pin array joined as 1001000001, 7, player 42 and time 1234.
        Assert.Equal(http.Root + "replays/replay_11_" + oil + "_1111111111_1001000001_7_42_1234.rep", through.replayUrl);
    }

    [Fact]
    public void OpponentReplayIsDownloadedAndAnErrorAnswerGivesNoReplay()
    {
        Connect();
        http.Answers["/replays/a.rep"] = new byte[] { 1, 2, 3, 250 };
        // "gone.rep" answers with the text "3" rather than replay data; the test expects that
        // answer to be reported as a null replay.
        http.Answers["/replays/gone.rep"] = Encoding.UTF8.GetBytes("3");
        foreach (var name in new[] { "a.rep", "gone.rep" })
        {
            // The DATA parameter carries the replay's URL. Each pass waits for loading to start,
            // for the HTTP answer and for loading to end, so the two loads never overlap.
            Server.SendEvent(Event(OperationCodes.CC_GAME, (EVENTPARAMETERKEY.GameCode, Game_Code.G_REPLAY),
                (EVENTPARAMETERKEY.DATA, http.Root + "replays/" + name), (EVENTPARAMETERKEY.DATA2, 2)));
            Assert.True(RunUntil(() => NetworkReplayManager.isLoadingReplay, 30));
            http.WaitAnswered();
            Assert.True(RunUntil(() => !NetworkReplayManager.isLoadingReplay, 300));
        }
        // One replayLoadedEvt call per event, in the order the events were sent.
        Assert.Equal(2, loaded.Count);
        Assert.Equal(new byte[] { 1, 2, 3, 250 }, loaded[0]);
        Assert.Null(loaded[1]);
    }

    [Fact]
    public void ReplayIsSharedAndLoadedByItsHashAndSharedReplaysAreListed()
    {
        Connect();
        // The share manager the connector adds, pointed at the local server as a setting would.
        var share = Connector.shr_worker;
        foreach (var (field, page) in new[] { ("upload_url", "upload.php"), ("show_url", "show.php"), ("getinfo_url", "getinfo.php") })
            typeof(NetworkShareReplayManager).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(share, http.Root + page);
        // The upload answers "REP:ab12", and the test expects the share callback to receive just
        // "ab12".
        http.Answers["/upload.php"] = Encoding.UTF8.GetBytes("REP:ab12");
        http.Answers["/show.php"] = new byte[] { 5, 6, 7, 200 };
        // Two lines of pipe-separated fields; the second field is not checked, and the second
        // row's empty third field becomes an empty fb_id.
        http.Answers["/getinfo.php"] = Encoding.UTF8.GetBytes("42|2024-05-01|fb9|3|2|300|ab12" + Environment.NewLine + "8|2024-05-02||0|1|250|cd34");
        string hash = null; byte[] replay = null; List<mdl_Shared_Replay_Info> infos = null;
        // Loading the shared replay by its hash from the share callback chains the upload into a
        // show request.
        Action<string> onShared = h => { hash = h; share.TryLoadReplay(h); };   // as the share window does
        ReplayLoadEventHandler onReplay = b => replay = b;
        ReplayInfoLoaded onInfo = l => infos = l;
        NetworkShareReplayManager.replay_share_ok += onShared;
        NetworkShareReplayManager.replay_load_ok += onReplay;
        NetworkShareReplayManager.replay_info_loaded += onInfo;
        try
        {
            share.ShareReplayToServer(42, "pw", new byte[] { 5, 6, 7, 200 }, "fb9", NetworkShareReplayManager.Replay_TYpe.RT_IS_FRAME, 0, 0);
            http.WaitAnswered();
            Assert.True(RunUntil(() => hash != null));
            Assert.Equal("ab12", hash);
            // The second wait is for the show request that onShared started.
            http.WaitAnswered();
            Assert.True(RunUntil(() => replay != null));
            Assert.Equal(new byte[] { 5, 6, 7, 200 }, replay);
            var (path, body) = http.Requests[0];
            Assert.Equal("/upload.php", path);
            // Accepts each field name with or without quotes, followed by ';' or a carriage
            // return, so either style of multipart header passes.
            foreach (var field in new[] { "u", "p", "fb_id", "type", "score", "split_id", "r" }) Assert.Matches("name=\"?" + field + "\"?[;\r]", body);
            Assert.Contains("\u0005\u0006\u0007\u00c8", body);
            // The replay is fetched by hash in the h query parameter.
            Assert.Equal("/show.php?h=ab12", http.Requests[1].path);

            share.GetLastSharedReplay(2);
            http.WaitAnswered();
            Assert.True(RunUntil(() => infos != null));
            // The listing asks with a=1 and n set to the count passed to GetLastSharedReplay.
            Assert.Equal("/getinfo.php?a=1&n=2", http.Requests[2].path);
            // Traced from the answer: type 2 gives RT_IS_FRAME and type 1 gives RT_IS_GAME, and
            // score and hash are the last two fields of each line.
            Assert.Equal(new[] { (42, "fb9", 3, NetworkShareReplayManager.Replay_TYpe.RT_IS_FRAME, 300, "ab12"), (8, "", 0, NetworkShareReplayManager.Replay_TYpe.RT_IS_GAME, 250, "cd34") },
                infos.Select(i => (i.user_id, i.fb_id, i.split_id, i.r_type, i.score, i.replay_hash)));
        }
        finally
        {
            // The events are static, so the handlers are removed even when an assertion fails, to
            // keep them from firing in later tests.
            NetworkShareReplayManager.replay_share_ok -= onShared;
            NetworkShareReplayManager.replay_load_ok -= onReplay;
            NetworkShareReplayManager.replay_info_loaded -= onInfo;
        }
    }
}
