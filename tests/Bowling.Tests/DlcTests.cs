/*
 * Tests DLCManager's handling of the server's DLC list, sent as a compressed serialized
 * dictionary. newDLCLoad reports ids that are new or have a higher version, and LoadCashedDLC
 * restores the stored list. The second test serves a PNG over local HTTP and checks that
 * LoadDLCContentTexture downloads it, saves the file and a version key, and applies it to the
 * renderer. A second object then reuses the in-memory texture.
 */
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

    /// <summary>
    /// Empties the static list and subscribes to the static event. Dispose unsubscribes so later
    /// tests do not add to this instance's list.
    /// </summary>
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

    /// <summary>
    /// Builds the reply payload: a dictionary keyed by id, serialized to a string and then
    /// compressed, the same encoding used at 444.
    /// </summary>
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
        Send(Reply(OperationCodes.CC_DLC, (1, DLC_WORK.DW_GET_ALL), (2, ServerList((1, 1), (2, 3)))));
        Assert.Equal(new[] { 1, 2 }, reported[0]);

        Send(Reply(OperationCodes.CC_DLC, (1, DLC_WORK.DW_GET_ALL), (2, ServerList((1, 1), (2, 4), (3, 1)))));
        // Id 1 kept version 1, so it is not reported. Id 2 went from 3 to 4 and id 3 is new.
        Assert.Equal(new[] { 2, 3 }, reported[1]);
        Assert.Equal(4, DLCManager.all_server_dlc[2].dlc_version);

        // The next start restores the cached list before the server answers.
        DLCManager.all_server_dlc = new Dictionary<int, mdl_DLS_Item>();
        DLCManager.LoadCashedDLC();
        // The in-memory list was emptied, so restoring from the cache reports all three ids as
        // new.
        Assert.Equal(new[] { 1, 2, 3 }, reported[2]);
        Assert.Equal("http://cdn/ball3.png", DLCManager.all_server_dlc[3].dlc_url);
    }

    [Fact]
    public void ItemTextureIsDownloadedCachedOnDiskAndInMemoryAndAppliedToTheRenderer()
    {
        using var http = new LocalHttp();
        var image = new Texture2D(2, 2);
        image.SetPixel(1, 0, new Color(1, 0, 0, 1));
        http.Answers["/dlc/ball5.png"] = image.EncodeToPNG();
        StartConnected();
        Assert.True(RunUntil(() => Client.ResourceSystem.ResourceSystem.Instance.Inited));
        var list = new Dictionary<int, mdl_DLS_Item> { [5] = new mdl_DLS_Item { dlc_id = 5, dlc_version = 2, dlc_type = DLC_TYPE.DLC_TEXTURE, dlc_url = http.Root + "dlc/ball5.png" } };
        Send(Reply(OperationCodes.CC_DLC, (1, DLC_WORK.DW_GET_ALL), (2, StringCompressor.CompressString(FastSerialize.SerializeToStr(list)))));
        // The loader and a ball showing the item's texture, as the scene holds them.
        DLCClientManager._instance = null;
        new GameObject("DLC").AddComponent<DLCClientManager>();
        LoadDLCContentTexture Ball()
        {
            var go = new GameObject("ball");
            // The object stays inactive while fields are assigned, because Unity runs Awake on an
            // inactive object's component only when it is activated. The component therefore
            // starts with loading and its renderers already set.
            go.SetActive(false);
            var l = go.AddComponent<LoadDLCContentTexture>();
            l.loading = new GameObject("loading");
            l.toActivate = new GameObject[0];
            l.toChangeTexture = new[] { new GameObject("mesh", typeof(MeshRenderer)) };
            go.SetActive(true);
            return l;
        }
        // The collection initializer adds 5 to the item's existing dlc_link list.
        var item = new mdl_Shop_Item { dlc_link = { 5 } };
        var ball = Ball();
        ball.loadTextureForItem(item);
        http.WaitAnswered();
        Texture Shown(LoadDLCContentTexture l) => l.toChangeTexture[0].GetComponent<Renderer>().material.mainTexture;
        Assert.True(RunUntil(() => Shown(ball) != null));
        Assert.Equal(new Color(1, 0, 0, 1), ((Texture2D)Shown(ball)).GetPixel(1, 0));
        Assert.False(ball.loading.activeSelf);
        Assert.Equal(image.EncodeToPNG(), System.IO.File.ReadAllBytes(Application.persistentDataPath + "/ball5.png"));
        // The PlayerPrefs key ends in the DLC id (5) and stores the downloaded version (2).
        Assert.Equal(2, PlayerPrefs.GetInt("cashed_content_version_5"));

        // A second ball gets the same texture from memory, with no new download.
        var second = Ball();
        second.loadTextureForItem(item);
        Assert.Same(Shown(ball), Shown(second));
        // Only one HTTP request was made for both balls.
        Assert.Single(http.Requests);
    }
}
