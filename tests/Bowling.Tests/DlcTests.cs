using System.Collections.Generic;
using Common;
using FSerialize;
using Managers;
using Models;
using UnityEngine;
using Utils;
using Xunit;

public class DlcTests : SocialGameTest
{
    readonly List<List<int>> reported = new List<List<int>>();
    readonly ModifiedDLCAction onNew;

    public DlcTests()
    {
        DLCManager.all_server_dlc = new Dictionary<int, mdl_DLS_Item>();
        onNew = ids => reported.Add(ids);
        DLCManager.newDLCLoad += onNew;
    }

    public override void Dispose()
    {
        DLCManager.newDLCLoad -= onNew;
        base.Dispose();
    }

    static byte[] ServerList(params (int id, int version)[] items)
    {
        var dict = new Dictionary<int, mdl_DLS_Item>();
        foreach (var (id, version) in items)
            dict[id] = new mdl_DLS_Item { dlc_id = id, dlc_version = version, dlc_type = DLC_TYPE.DLC_TEXTURE, dlc_url = "http://cdn/ball" + id + ".png" };
        return StringCompressor.CompressString(FastSerialize.SerializeToStr(dict));
    }

    [Fact]
    public void DlcListIsCachedAndOnlyNewOrNewerEntriesAreReported()
    {
        StartConnected();
        DLCManager.GetEnabledDLC();
        Assert.Equal(DLC_WORK.DW_GET_ALL, WaitSent(OperationCodes.CC_DLC).Parameters[1]);
        Push(Reply(OperationCodes.CC_DLC, (1, DLC_WORK.DW_GET_ALL), (2, ServerList((1, 1), (2, 3)))));
        Assert.Equal(new[] { 1, 2 }, reported[0]);

        Push(Reply(OperationCodes.CC_DLC, (1, DLC_WORK.DW_GET_ALL), (2, ServerList((1, 1), (2, 4), (3, 1)))));
        Assert.Equal(new[] { 2, 3 }, reported[1]);
        Assert.Equal(4, DLCManager.all_server_dlc[2].dlc_version);

        // The next start restores the cached list before the server answers.
        DLCManager.all_server_dlc = new Dictionary<int, mdl_DLS_Item>();
        DLCManager.LoadCashedDLC();
        Assert.Equal(new[] { 1, 2, 3 }, reported[2]);
        Assert.Equal("http://cdn/ball3.png", DLCManager.all_server_dlc[3].dlc_url);
    }
}
