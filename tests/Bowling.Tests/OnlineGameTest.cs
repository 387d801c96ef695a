using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using FSerialize;
using Managers;
using Models;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the online job tests: starts the game against the server stand-in as a fresh process would,
/// signs in with the profile the server would send, and plays the server's part (replies and events reach
/// the game in the peer's Service, on the next frames).
/// </summary>
public abstract class OnlineGameTest : GameTest
{
    protected mdl_Player_Data Profile;

    protected OnlineGameTest()
    {
        // Statics outlive the destroyed objects of an earlier test: clear the singletons and the connection.
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var t in new[] { typeof(Client.Core.Director), typeof(Connector), typeof(ClientSideManager), typeof(ItemBuyHelper) })
            t.GetField("_instance", all).SetValue(null, null);
        foreach (var (name, value) in new (string, object)[] { ("_server_base", null), ("peer", null), ("_isConnecting", false), ("wasDiscByServer", false), ("cTimeToReconnect", 0f) })
            typeof(Connector).GetField(name, all).SetValue(null, value);
        // The achievements config, as cached by an earlier session (login fills the profile from it).
        PlayerPrefs.SetInt("DO_RESET_CONFIG", 1);
        Config(PARSER_WORK.P_ACHIV, new Dictionary<int, mdl_Achievement_Date>());
    }

    /// <summary>A config section as the game caches it after a download; read when the game starts.</summary>
    protected static void Config(PARSER_WORK section, object data) =>
        PlayerPrefs.SetString("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)section, FastSerialize.SerializeToStr(data));

    /// <summary>Starts the game and runs it until it is connected to the game server.</summary>
    protected void Connect()
    {
        StartServer();
        StartGame(10);
        Assert.True(RunUntil(() => Connector.IsConnected, 5000));
    }

    protected void SignIn(int id = 7, float coins = 1000, float chips = 100)
    {
        if (Server == null) Connect();
        Profile = new mdl_Player_Data { p_ID = id, p_Alias = "me", p_Pass = "pw", p_Balance = coins, p_Balance1 = chips };
        Send(Reply((byte)SERIAL_NUMBERS.PLAYER_LOGIN, (1, (int)TRANS_ERROR_TYPE.NO_ERROR), (2, Profile.Serialize())));
        Assert.True(PlayerManager.isPlayerAuthorized);
    }

    /// <summary>The server sends a reply on the game connection; the game gets it on its next frames.</summary>
    protected void Send(OperationResponse response)
    {
        Server.Connections.Last().SendResponse(response);
        PlayerHost.Frames(2);
    }

    protected void Send(EventData e)
    {
        Server.SendEvent(e);
        PlayerHost.Frames(2);
    }

    /// <summary>The parameters of the last request of this operation code that reached the server.</summary>
    protected Dictionary<byte, object> LastRequest(byte code)
    {
        PlayerHost.Frames(2);
        lock (Server.Requests) return Server.Requests.Last(r => r.OperationCode == code).Parameters;
    }
}
