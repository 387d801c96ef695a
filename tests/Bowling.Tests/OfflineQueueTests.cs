using System.Collections.Generic;
using System.Linq;
using FSerialize;
using Models;
using UnityEngine;
using Xunit;

/// <summary>Job 41: a change made before sign-in is queued (QueryCasher) and sent once the inventory loads.</summary>
public class OfflineQueueTests : ClientGameTest
{
    [Fact]
    public void ReleaseChangeBeforeSignInIsQueuedAndSentAfterInventoryLoads()
    {
        var account = StoreAccount(77, "secret");
        var inventory = new Dictionary<int, mdl_Item> { { 5, new mdl_Item_Ball(SpinType.STROKER) { base_ide = 5, item_id = 40 } } };
        PlayerPrefs.SetString(ItemManager.cashed_item_list, FastSerialize.SerializeToStr(inventory));
        StartConnectedWithConfig();

        ItemManager.ApplyReleaseToBall(5, 10, 20, 300, SpinType.TWEENER);
        ItemManager.ApplyReleaseToBall(5, 11, 21, 310, SpinType.CRANKER);
        PlayerHost.Frames(5);
        Assert.Empty(Sent(18));
        // Two changes to ball 5 leave a single queued entry, and it holds the later values (RPM
        // 310).
        var queued = FastSerialize.DeSerializeDict<int, QueryCash>(PlayerPrefs.GetString("QUERY_STORAGE")).Single().Value;
        Assert.Equal(QUERY_TYPE.RELEASE, queued.query);
        Assert.Equal(310f, ((mdl_Item_Ball)queued.itm).RPM);

        // Signed in, the client asks for its inventory; once the server's answer is in, the queued change goes out.
        Server.Answer(18, req => Reply(18, (1, ITEM_WORK.IW_GET), (2, ITEM_GET_TYPE.IGT_GET_ALL),
            (3, FastSerialize.Serialize(inventory)), (4, FastSerialize.Serialize(new Dictionary<OfferType, mdl_Services>()))));
        SignIn(2, account);
        Assert.True(RunUntil(() => Sent(18).Any(r => (ITEM_WORK)r.Parameters[1] == ITEM_WORK.IW_STYLE)));

        var sent = Sent(18).Single(r => (ITEM_WORK)r.Parameters[1] == ITEM_WORK.IW_STYLE);
        // Parameters 2 to 6 carry the ball id, the two release values, the RPM and the spin type
        // of the second change.
        Assert.Equal(new object[] { 5, 11f, 21f, 310f, SpinType.CRANKER }, Enumerable.Range(2, 5).Select(k => sent.Parameters[(byte)k]));
        Assert.Equal(SpinType.CRANKER, ((mdl_Item_Ball)ItemManager.player_inventory.GetItemInInventary(5)).spinType);
        Assert.Empty(FastSerialize.DeSerializeDict<int, QueryCash>(PlayerPrefs.GetString("QUERY_STORAGE")));
    }
}
