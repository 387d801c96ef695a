/*
 * Tests FreespinManager through spinner replies: UPD_STATE loads tickets and both prize tables,
 * ROLL is answered with a result code, and REWARD brings the won prizes. The test also checks that
 * once the free tickets run out, GetActualPrizes switches from the free table to the paid table.
 */
using System.Collections.Generic;
using System.Linq;
using Managers;
using Models;
using Xunit;

public class FreespinTests : SocialGameTest
{
    /// <summary>
    /// Clears the static spinner and win data so no earlier test's state carries over.
    /// </summary>
    public FreespinTests()
    {
        SetStatic(typeof(FreespinManager), "_spinnerData", null);
        SetStatic(typeof(FreespinManager), "_winData", null);
    }

    static mdl_Prize_Data Prize(SHOP_ITEM_TYPE type, int count) => new mdl_Prize_Data { Type = type, Count = count };

    [Fact]
    public void SpinnerInfoIsLoadedThenARollBringsTheWonPrizes()
    {
        StartConnected();
        int infos = 0, rewards = 0;
        FreespinManager.OnFreespinInfoUpdated += () => infos++;
        FreespinManager.OnFreespinRewardUpdated += () => rewards++;
        Assert.False(FreespinManager.HasTickets());

        FreespinManager.RequestFreespinInfo();
        Assert.Equal(SpinnerCommand.SPINNER_INFO, WaitSent(OperationCodes.CC_SPINNER).Parameters[1]);
        var info = new mdl_Procotol_Spinner_Data
        {
            free_tickets = 1, paid_tickets = 0,
            free_spin_prizes = new List<mdl_Prize_Data> { Prize(SHOP_ITEM_TYPE.SIT_COINS, 50) },
            paid_spin_prizes = new List<mdl_Prize_Data> { Prize(SHOP_ITEM_TYPE.SIT_COINS1, 5) },
        };
        Send(Reply(OperationCodes.CC_SPINNER, (1, SpinnerActionType.UPD_STATE), (2, info.Serialize())));
        Assert.Equal(1, infos);
        Assert.True(FreespinManager.HasFreeTickets());
        Assert.Equal(50, Assert.Single(FreespinManager.GetActualPrizes()).Count);
        // There are no rewards until a REWARD reply arrives.
        Assert.Null(FreespinManager.GetRewards());

        FreespinManager.Roll();
        Assert.Equal(SpinnerCommand.SPINNER_ROLL, WaitSent(OperationCodes.CC_SPINNER, 2).Parameters[1]);
        // The ROLL reply has only a result code; the won prizes come in the separate REWARD reply.
        Send(Reply(OperationCodes.CC_SPINNER, (1, SpinnerActionType.ROLL), (2, SpinnerCommandResult.RESULT_OK)));
        var won = new mdl_Win_Data(new[] { Prize(SHOP_ITEM_TYPE.SIT_COINS, 50), Prize(SHOP_ITEM_TYPE.SIT_COINS, 50), Prize(SHOP_ITEM_TYPE.SIT_COINS1, 5) });
        Send(Reply(OperationCodes.CC_SPINNER, (1, SpinnerActionType.REWARD), (2, won.Serialize())));
        Assert.Equal(1, rewards);
        // The rewards keep the server's order, and the repeated 50-coin prize is listed twice.
        Assert.Equal(new[] { 50, 50, 5 }, FreespinManager.GetRewards().Select(p => p.Count));

        // The free ticket is spent: the paid table applies.
        info.free_tickets = 0;
        Send(Reply(OperationCodes.CC_SPINNER, (1, SpinnerActionType.UPD_STATE), (2, info.Serialize())));
        Assert.False(FreespinManager.HasTickets());
        Assert.Equal(SHOP_ITEM_TYPE.SIT_COINS1, Assert.Single(FreespinManager.GetActualPrizes()).Type);
    }
}
