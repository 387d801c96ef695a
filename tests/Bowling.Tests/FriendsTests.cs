using System.Collections.Generic;
using System.Linq;
using Managers;
using Models;
using Xunit;

/// <summary>
/// Tests FriendsManager on replies to CC_FRIENDS. The friend list and incoming requests decide each
/// player's TypeOfFriend and which request AddToOrApproveFriends sends. Repeated requests and game
/// invites keep one entry each with the newest data. An answer to an invite removes it.
/// </summary>
public class FriendsTests : SocialGameTest
{
    readonly List<FriendMsg> alerts = new List<FriendMsg>();
    readonly List<string> invites = new List<string>();
    readonly List<FriendsInviteCodes> answers = new List<FriendsInviteCodes>();

    public FriendsTests()
    {
        // The events are static, so handlers left by earlier tests are cleared before these are
        // added.
        ClearEvents(typeof(FriendsManager));
        FriendsManager.friendMSG += m => alerts.Add(m);
        FriendsManager.newFriendGameRequest += (id, name) => invites.Add(id + ":" + name);
        FriendsManager.friendRequestAnswer += (toId, answ, toName, fic, fId) => answers.Add(fic);
    }

    [Fact]
    public void FriendListAndRequestsAreLoadedThenAddedOrApproved()
    {
        // 42 is the player's own id. Requests addressed to 42 count as incoming and requests from
        // 42 as sent.
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        FriendsManager.GetMyFriendsList();
        Assert.Equal(FriendsWorkType.GET_MY_FRIENDS, WaitSent(OperationCodes.CC_FRIENDS).Parameters[1]);
        var list = new mdl_Dic_Friends();
        list.mdl_fr_list[5] = new mdl_Friend_Data(5, "Ann", PlayerStatus.STATUS_OFFLINE);
        list.to_me_request_list[8] = new mdl_Request_To_Friend(8, "Bob", 42, "Me", 0);
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.GET_MY_FRIENDS), (2, list.Serialize())));
        // The pending incoming request from 8 raises F_IS_NEW_REQUEST when the list loads.
        Assert.Equal(new[] { FriendMsg.F_IS_NEW_REQUEST }, alerts);
        Assert.Equal(TypeOfFriend.FRIENDS, FriendsManager.GetPlayerType(5));
        Assert.Equal(TypeOfFriend.FRIENDS_REQUESTS, FriendsManager.GetPlayerType(8));

        // An incoming request is approved; anyone else gets a new request; a friend is not asked again.
        FriendsManager.AddToOrApproveFriends(8);
        FriendsManager.AddToOrApproveFriends(9);
        FriendsManager.AddToOrApproveFriends(5);
        WaitSent(OperationCodes.CC_FRIENDS, 3);
        // Skip(1) drops the earlier GET_MY_FRIENDS request. Only two requests follow, one for 8
        // and one for 9.
        var sent = Sent(OperationCodes.CC_FRIENDS).Skip(1).ToList();
        Assert.Equal(new object[] { FriendsWorkType.ADD_TO_FRIENDS_APPROVE, FriendsWorkType.ADD_TO_FRIENDS_FROM }, sent.Select(r => r.Parameters[1]));
        Assert.Equal(new object[] { 8, 9 }, sent.Select(r => r.Parameters[2]));
        Assert.Equal(FriendMsg.F_IS_EXIST, alerts.Last());

        // A request from 42 to 9 goes into FromMeRequestList, so 9 becomes SENT_REQUESTS.
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.ADD_TO_FRIENDS_FROM), (2, new mdl_Request_To_Friend(42, "Me", 9, "Cid", 0).Serialize())));
        Assert.Equal(TypeOfFriend.SENT_REQUESTS, FriendsManager.GetPlayerType(9));
        // A request sent or received again stands once, with the newest data.
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.ADD_TO_FRIENDS_FROM), (2, new mdl_Request_To_Friend(42, "Me", 9, "Cy", 0).Serialize())));
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.ADD_TO_FRIENDS_TO), (2, new mdl_Request_To_Friend(8, "Bo", 42, "Me", 0).Serialize())));
        Assert.Equal("Cy", FriendsManager.FromMeRequestList[9].user_to_name);
        Assert.Equal("Bo", FriendsManager.ToMeRequestList[8].user_from_name);
        // Parameter 2 is the friend id and parameter 3 is the friend's new status.
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.SEND_STATUS), (2, 5), (3, PlayerStatus.STATUS_ONLINE)));
        Assert.Equal(PlayerStatus.STATUS_ONLINE, FriendsManager.GetFriend(5).status);
    }

    [Fact]
    public void GameInviteFromFriendIsKeptOncePerPairAndDroppedOnAnswer()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        FriendsManager.InviteFriendsToGame(5, 3, 100);
        var req = WaitSent(OperationCodes.CC_FRIENDS);
        Assert.Equal(new object[] { FriendsWorkType.INV_TO_GAME, 5, 3, 100 }, new[] { 1, 2, 3, 4 }.Select(k => req.Parameters[(byte)k]));

        for (int i = 0; i < 2; i++)
            Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.INV_TO_GAME), (2, 7), (3, "Dan"), (4, 3), (5, 42), (6, "Me"), (7, 100 + i)));
        Assert.Equal(new[] { "7:Dan", "7:Dan" }, invites);
        var invite = Assert.Single(FriendsManager.InviteGames.invite_games);
        Assert.Equal(101, invite.bet);
        Assert.Equal(TypeOfFriend.CALLING_TO_ME, FriendsManager.GetPlayerType(7));

        // The answer names 7 in parameter 6, which drops 7's invite, and passes OK_YES to
        // friendRequestAnswer.
        Send(Reply(OperationCodes.CC_FRIENDS, (1, FriendsWorkType.SET_INV_TO_GAME), (2, 42), (3, 1), (4, "Me"), (5, FriendsInviteCodes.OK_YES), (6, 7)));
        Assert.Empty(FriendsManager.InviteGames.invite_games);
        Assert.Equal(FriendsInviteCodes.OK_YES, Assert.Single(answers));
    }
}
