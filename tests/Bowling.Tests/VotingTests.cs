/*
 * Tests the voting manager against a simulated server: a vote goes out as a voting request with
 * its group, question and answer, and the replies come back through the manager's two events,
 * which the constructor records into `sended` and `loaded`. A player who is not authorized gets
 * refusals and sends nothing.
 */
using System.Collections.Generic;
using FSerialize;
using Managers;
using Models;
using Xunit;

public class VotingTests : SocialGameTest
{
    readonly List<bool> sended = new List<bool>();
    List<mdl_GameVote> loaded;

    public VotingTests()
    {
        // The manager's events are static, so they are cleared first to keep handlers left by
        // other tests from writing into this instance's lists.
        ClearEvents(typeof(VotingManager));
        VotingManager.voteIsSended += b => sended.Add(b);
        VotingManager.voteIsLoaded += l => loaded = l;
    }

    [Fact]
    public void VoteIsSentAndVotesAreLoadedFromTheServer()
    {
        StartConnected();
        VotingManager.SendVote(3, 7, "yes");
        var req = WaitSent(OperationCodes.CC_VOTING);
        Assert.Equal(VOTING_ACTION.VOTING, req.Parameters[1]);
        Assert.Equal(3, req.Parameters[2]);
        Assert.Equal(7, req.Parameters[3]);
        Assert.Equal("yes", req.Parameters[4]);
        Send(Reply(OperationCodes.CC_VOTING, (1, VOTING_ACTION.VOTING), (2, true)));
        Assert.Equal(new[] { true }, sended);

        VotingManager.GetVote();
        Assert.Equal(VOTING_ACTION.GET, WaitSent(OperationCodes.CC_VOTING, 2).Parameters[1]);
        var votes = new List<mdl_GameVote> { new mdl_GameVote { questionGroup = 3, questionID = 7, answer = "yes" } };
        Send(Reply(OperationCodes.CC_VOTING, (1, VOTING_ACTION.GET), (2, FastSerialize.Serialize(votes))));
        Assert.Equal("yes", Assert.Single(loaded).answer);
        Assert.Equal(7, loaded[0].questionID);
    }

    [Fact]
    public void UnauthorizedPlayerGetsRefusalAndNothingIsSent()
    {
        StartConnected(authorized: false);
        VotingManager.SendVote(1, 1, "a");
        VotingManager.GetVote();
        // Advancing frames gives any deferred send time to happen before checking that none did.
        UnityEngine.PlayerHost.Frames(5);
        // One false for each call, since `SendVote` and `GetVote` both report refusal through
        // `voteIsSended`.
        Assert.Equal(new[] { false, false }, sended);
        Assert.Empty(Sent(OperationCodes.CC_VOTING));
    }
}
