using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Base of the social-feature tests: the game started and connected to the server stand-in, the player
/// signed in as a login reply leaves it, and the server's part played through its recorded requests.
/// </summary>
public abstract class SocialGameTest : GameTest
{
    protected SocialGameTest()
    {
        if (PlayerHost.ResourcesFolder == null) PlayerHost.ResourcesFolder = Resources();
        // Statics that outlive the engine objects of an earlier test.
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var t in new[] { typeof(Client.Core.Director), typeof(Connector), typeof(ClientSideManager), typeof(ItemBuyHelper) })
            t.GetField("_instance", all).SetValue(null, null);
        foreach (var (name, value) in new (string, object)[] { ("_server_base", null), ("peer", null), ("_isConnecting", false),
            ("wasDiscByServer", false), ("cTimeToReconnect", 0f), ("_state", Connector.ConnectState.STATE_OFFLINE) })
            typeof(Connector).GetField(name, all).SetValue(null, value);
        typeof(Managers.PlayerManager).GetField("Player", all).SetValue(null, null);
    }

    static string Resources([CallerFilePath] string file = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../002_Bowling/Resources"));

    /// <summary>Starts the server and the game and runs until the game server is connected.</summary>
    /// <summary>A given profile is the one cached in PlayerPrefs by an earlier sign-in, which the game loads at start.</summary>
    protected void StartConnected(bool authorized = true, Models.mdl_Player_Data cached = null)
    {
        if (cached != null) PlayerPrefs.SetString(Managers.PlayerManager.cashed_player, FSerialize.FastSerialize.SerializeToStr(cached));
        StartServer();
        StartGame(10);
        if (!RunUntil(() => Connector.IsConnected)) throw new InvalidOperationException("not connected");
        Managers.PlayerManager.isPlayerAuthorized = authorized;
    }

    /// <summary>The requests sent on this operation code since the game started.</summary>
    protected List<OperationRequest> Sent(byte code)
    {
        lock (Server.Requests) return Server.Requests.Where(r => r.OperationCode == code).ToList();
    }

    /// <summary>Runs frames until a request of this code arrives at the server, and returns the last one.</summary>
    protected OperationRequest WaitSent(byte code, int count = 1)
    {
        if (!RunUntil(() => Sent(code).Count >= count, 120)) throw new InvalidOperationException("nothing sent on " + code);
        return Sent(code).Last();
    }

    /// <summary>Hands the reply to the game as the Photon client does (inside the Connector's service).</summary>
    protected void Push(OperationResponse response)
    {
        Server.Connections.Last().SendResponse(response);
        PlayerHost.Frames(3);
    }
}
