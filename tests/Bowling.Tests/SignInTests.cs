/*
 * Covers sign-in and the push token. With an account stored, the login request (code 2) carries
 * the id, password and device id. The client then raises plyLoginSuccessfully, loads and caches
 * the profile, and asks for the inventory (code 18). When the server refuses the stored login, the
 * guest button registers a new account (code 3), whose id and password replace the old ones. A
 * device token that arrives before sign-in is not sent until after it, and then only once (code
 * 20).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using Firebase.Messaging;
using FSerialize;
using Managers;
using Models;
using Receiver;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 and 35: signing in (stored account or guest) and sending the push token after it.</summary>
public class SignInTests : ClientGameTest
{
    [Fact]
    public void LoginWithStoredAccountLoadsAndCachesProfile()
    {
        var account = StoreAccount(77, "secret");
        var logins = new List<(int, string)>();
        PlayerReceiver.plyLoginSuccessfully += (id, pass) => logins.Add((id, pass));
        StartConnectedWithConfig();
        SignIn(2, account);

        var login = Sent(2).Single();
        Assert.Equal(77, login.Parameters[1]);
        Assert.Equal("secret", login.Parameters[2]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, login.Parameters[3]);
        Assert.Equal(new[] { (77, "secret") }, logins);
        Assert.Equal(77, PlayerManager.PlayerIdentifier());
        // The profile gains an entry for every achievement of the config that it lacks.
        Assert.Equal(new[] { 1, 2 }, PlayerManager.getAchivList().Keys.OrderBy(k => k));
        Assert.Equal(0.5f, PlayerManager.getAchivList()[1].ach_Progress);
        var cached = FastSerialize.DeserializeFomStr<mdl_Player_Data>(PlayerPrefs.GetString(PlayerManager.cashed_player));
        Assert.Equal("Bowler77", cached.p_Alias);
        // Signed in, the client asks for the player's inventory.
        Assert.True(RunUntil(() => Sent(18).Count > 0));
    }

    [Fact]
    public void FailedLoginWipesAccountAndRegistersAsGuest()
    {
        StoreAccount(77, "stale");
        var failures = new List<int>();
        PlayerReceiver.plyLoginUnSuccessfully += failures.Add;
        StartConnectedWithConfig();
        // The stored login is refused with ERROR_ID. The guest registration is answered with a new
        // account, id 78 with password "fresh".
        Server.Answer(2, req => Reply(2, (1, (int)TRANS_ERROR_TYPE.ERROR_ID)));
        Server.Answer(3, req => LoggedIn(3, Account(78, "fresh")));

        // The guest button of the offline window starts the sign-in.
        new GameObject("PopupOffline").AddComponent<PopupOffline>().PlayAsAGuest();
        Assert.True(RunUntil(() => PlayerManager.isPlayerAuthorized));

        Assert.Equal(new[] { (int)TRANS_ERROR_TYPE.ERROR_ID }, failures);
        var guest = Sent(3).Single();
        Assert.Equal("FREE", guest.Parameters[1]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, guest.Parameters[6]);
        Assert.Equal(78, ClientSideManager.userId);
        Assert.Equal("fresh", PlayerPrefs.GetString("player_psw"));
        Assert.Equal(78, PlayerManager.PlayerIdentifier());
    }

    [Fact]
    public void PushTokenIsSentOnceAfterSignIn()
    {
        var account = StoreAccount(77, "secret");
        StartConnectedWithConfig();
        new GameObject("Notification").AddComponent<Notification>();
        PlayerHost.Frames(2);
        // The messaging service hands the device token to the handler the game subscribed.
        var tokenReceived = (EventHandler<TokenReceivedEventArgs>)typeof(FirebaseMessaging)
            .GetField("TokenReceived", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        tokenReceived(null, new TokenReceivedEventArgs("device-token"));
        PlayerHost.Frames(5);
        // Five frames after the token arrives nothing has been sent, since no player is signed in
        // yet.
        Assert.Empty(Sent(20));

        SignIn(2, account);
        Assert.True(RunUntil(() => Sent(20).Count > 0));
        // Thirty more frames, together with Single(), check that the token goes out exactly once.
        PlayerHost.Frames(30);
        var sent = Sent(20).Single();
        Assert.Equal(OTHER_SENDER_INDEX.OSI_ANDROID_TOKEN, sent.Parameters[1]);
        Assert.Equal("device-token", sent.Parameters[2]);
    }
}
