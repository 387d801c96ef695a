using System.Collections.Generic;
using System.Text;
using Managers;
using Models;
using UnityEngine;
using Xunit;

public class AvatarsTests : SocialGameTest
{
    readonly LocalHttp http = new LocalHttp();
    readonly List<string> uploads = new List<string>();

    public AvatarsTests()
    {
        // The events are static and so outlive each test instance; clearing them first keeps
        // handlers of earlier instances from adding to this list.
        ClearEvents(typeof(NetworkAvatarManager));
        NetworkAvatarManager.avaUpLoadSuccessMsg += id => uploads.Add("ok " + id);
        NetworkAvatarManager.avaUpLoadErrorMsg += (e, id) => uploads.Add(e + " " + id);
    }

    public override void Dispose()
    {
        base.Dispose();
        http.Dispose();
    }

    /// <summary>
    /// A w by h texture with one red pixel at (1, 1), so w and h must be at least 2; the download
    /// check looks for that pixel after the round trip through EncodeToPNG.
    /// </summary>
    static Texture2D Picture(int w, int h)
    {
        var t = new Texture2D(w, h);
        t.SetPixel(1, 1, new Color(1f, 0f, 0f, 1f));
        t.Apply();
        return t;
    }

    [Fact]
    public void OwnAvatarIsDownloadedIntoTheBlockAndAnUploadIsAnswered()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        ConfigManager.SS_SERVER_URL_AVATAR = http.Root + "ava/";
        http.Answers["/ava/show.test.php"] = Picture(3, 2).EncodeToPNG();

        var go = new GameObject("Avatar");
        // Kept inactive while the renderers and the flag are set, so the request made when it is
        // enabled below sees them.
        go.SetActive(false);
        var block = go.AddComponent<LoadAwatarScript>();
        block.defaultAva = new GameObject("default").AddComponent<MeshRenderer>();
        block.playerAva = new GameObject("player").AddComponent<MeshRenderer>();
        block.isLoadMyAva = true;
        go.SetActive(true); // OnEnable asks for the player's own avatar
        http.WaitAnswered();
        Assert.True(RunUntil(() => block.playerAva.gameObject.activeSelf, 300));
        Assert.Equal("/ava/show.test.php?id=42", http.Requests[0].path);
        Assert.False(block.defaultAva.gameObject.activeSelf);
        var shown = (Texture2D)block.playerAva.GetComponent<Renderer>().material.mainTexture;
        Assert.Equal((3, 2), (shown.width, shown.height));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), shown.GetPixel(1, 1));

        // Upload: "0" is success, any other number an error code.
        foreach (var answer in new[] { "0", "2" })
        {
            http.Answers["/ava/upload.test.php"] = Encoding.UTF8.GetBytes(answer);
            Connector.ava_worker.UploadAvatarToServer(42, "hash", Picture(2, 2));
            http.WaitAnswered();
            // The count is cumulative: 1 after the answer 0 and 2 after the answer 2.
            RunUntil(() => uploads.Count == (answer == "0" ? 1 : 2), 300);
        }
        Assert.Equal(new[] { "ok 42", (Avatar_Error)2 + " 42" }, uploads);
        // Requests[1] is the first upload, Requests[0] being the download; its body carries a part
        // named i and the hash.
        Assert.Contains("name=i", http.Requests[1].body);
        Assert.Contains("hash", http.Requests[1].body);
    }
}
