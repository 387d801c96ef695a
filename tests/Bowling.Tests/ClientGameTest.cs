using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ExitGames.Client.Photon;
using FSerialize;
using Managers;
using Models;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that run the game as a client of the server stand-in: each test begins as a fresh process
/// would (the game's static singletons, connection and player state, and the static events of the connect,
/// config and sign-in chain cleared), connects, plays the server's part and signs in.
/// </summary>
public abstract class ClientGameTest : GameTest
{
    /// <summary>A frame budget for waits that include a connect, which the Photon client runs on a thread of its own.</summary>
    protected const int ConnectFrames = 20000;

    readonly bool clearEvents;

    /// <param name="clearEvents">false keeps the handlers game classes add once, in their static constructors.</param>
    protected ClientGameTest(bool clearEvents = true)
    {
        this.clearEvents = clearEvents;
        ResetStatics();
    }

    public override void Dispose()
    {
        base.Dispose();
        ResetStatics();
    }

    /// <summary>Clears what a start leaves in statics, as before a new start.</summary>
    protected void ResetStatics()
    {
        ResetSingletons();
        foreach (var t in new[] { typeof(Connector), typeof(ClientSideManager), typeof(ItemBuyHelper) })
            SetStatic(t, "_instance", null);
        foreach (var (name, value) in new (string, object)[] { ("_server_base", null), ("peer", null), ("_isConnecting", false),
            ("cTimeToReconnect", 0f), ("_state", Connector.ConnectState.STATE_OFFLINE) })
            SetStatic(typeof(Connector), name, value);
        Connector.wasDiscByServer = false;
        Connector.doReconnect = true;
        SetStatic(typeof(PlayerManager), "Player", null);
        SetStatic(typeof(PlayerManager), "_playerAuthorized", false);
        ItemBuyHelper.m_StoreController = null;
        SetStatic(typeof(ItemBuyHelper), "m_StoreExtensionProvider", null);
        ItemManager.player_inventory = new mdl_Inventory();
        ConfigManager.IsAllConfigParseDone = false;
        if (clearEvents)
            ClearEvents(typeof(Connector), typeof(ConfigManager), typeof(Receiver.PlayerReceiver), typeof(SystemManager),
                typeof(ClientSideManager), typeof(ItemManager));
    }

    /// <summary>Starts the server stand-in and the game, and runs frames until the game server is reached.</summary>
    protected void StartConnected()
    {
        StartServer();
        StartGame();
        Assert.True(RunUntil(() => Connector.IsConnected && Sent(4).Count > 0, ConnectFrames));
    }

    /// <summary>The requests sent on this operation code since the game started.</summary>
    protected List<OperationRequest> Sent(byte code)
    {
        lock (Server.Requests) return Server.Requests.Where(r => r.OperationCode == code).ToList();
    }

    /// <summary>Runs frames until a request of this code arrives at the server, and returns the last one.</summary>
    protected OperationRequest WaitSent(byte code, int count = 1)
    {
        Assert.True(RunUntil(() => Sent(code).Count >= count, 120), "nothing sent on " + code);
        return Sent(code).Last();
    }

    /// <summary>The parameters of the last request of this operation code that reached the server.</summary>
    protected Dictionary<byte, object> LastRequest(byte code)
    {
        PlayerHost.Frames(2);
        return Sent(code).Last().Parameters;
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

    /// <summary>A reply as the Photon client hands it to the connected PhotonBase.</summary>
    protected static void Feed(byte op, params (byte key, object value)[] p) => Connector.server.OnOperationResponse(Reply(op, p));

    /// <summary>A config piece as the server sends it; no data means "unchanged".</summary>
    static OperationResponse ConfigPiece(PARSER_WORK piece, int version, byte[] data) =>
        Reply((byte)SERIAL_NUMBERS.CONFIG, (1, CONF_WORK.CW_GET_CF), (2, piece), (3, version), (4, data ?? new byte[0]), (5, data != null));

    protected static void FeedConfig(PARSER_WORK piece, object data) =>
        Connector.server.OnOperationResponse(ConfigPiece(piece, 1, FastSerialize.Serialize(data)));

    /// <summary>
    /// Plays the server's part of the config exchange: accepts the API check, sends the URL line and
    /// answers every config piece with the payload given (or "unchanged" when none is given).
    /// </summary>
    protected void AnswerConfig(Func<PARSER_WORK, (int version, byte[] data)> piece, int replies = 20)
    {
        for (int i = 0; i < replies; i++)
            Server.Answer(4, req =>
            {
                var work = (CONF_WORK)req.Parameters[1];
                if (work == CONF_WORK.CW_GAME_TYPE)
                    return Reply(4, (1, CONF_WORK.CW_GAME_TYPE), (2, true));
                if (work == CONF_WORK.CW_GET_URL)
                    return Reply(4, (1, CONF_WORK.CW_GET_URL), (2, "http://127.0.0.1/ava|http://127.0.0.1/rep|a,b|1,2;3,4"), (3, ""));
                var pw = (PARSER_WORK)req.Parameters[2];
                var p = piece(pw);
                return ConfigPiece(pw, p.data == null ? (int)req.Parameters[3] : p.version, p.data);
            });
    }

    /// <summary>The achievements piece, which a profile needs before a sign-in can complete.</summary>
    protected static byte[] Achievements(params int[] ids)
    {
        return FastSerialize.Serialize(ids.ToDictionary(id => id, id => new mdl_Achievement_Date()));
    }

    /// <summary>The pieces a sign-in needs (achievements, shop, questions); the rest answered as unchanged.</summary>
    protected static (int, byte[]) SignInConfig(PARSER_WORK piece)
    {
        switch (piece)
        {
            case PARSER_WORK.P_ACHIV: return (1, Achievements(1, 2));
            case PARSER_WORK.P_SHOP: return (1, FastSerialize.Serialize(new List<mdl_Shop_Item>()));
            case PARSER_WORK.p_QUESTION: return (1, Text("<questions/>"));
            default: return (0, null);
        }
    }

    /// <summary>Connects and answers the config exchange, as the game has it before anyone signs in.</summary>
    protected void StartConnectedWithConfig()
    {
        StartServer();
        AnswerConfig(SignInConfig);
        StartGame(0);
        Assert.True(RunUntil(() => ConfigManager.IsAllConfigParseDone, ConnectFrames));
    }

    protected static byte[] Text(string s) { return Utils.StringCompressor.CompressString(s); }

    /// <summary>The server's successful login or registration reply: the player's profile.</summary>
    protected static OperationResponse LoggedIn(byte code, mdl_Player_Data player) =>
        Reply(code, (1, (int)TRANS_ERROR_TYPE.NO_ERROR), (2, player.Serialize()));

    /// <summary>
    /// Signs in as the game's sign-in does (ClientSideManager.LoginPlayer: a login with a stored account,
    /// else a guest registration), the server answering the request of that code with the profile.
    /// </summary>
    protected void SignIn(byte code, mdl_Player_Data player)
    {
        Server.Answer(code, req => LoggedIn(code, player));
        ClientSideManager._instance.LoginPlayer();
        Assert.True(RunUntil(() => PlayerManager.isPlayerAuthorized));
    }

    /// <summary>A profile as the server keeps it.</summary>
    protected static mdl_Player_Data Account(int id, string pass)
    {
        var player = new mdl_Player_Data { p_ID = id, p_Pass = pass, p_Alias = "Bowler" + id, p_Balance = 250 };
        player.p_Achiv_List.Add(1, new mdl_Achievement(1) { ach_Progress = 0.5f });
        return player;
    }

    /// <summary>An account as an earlier sign-in stored it in PlayerPrefs; returns its profile.</summary>
    protected static mdl_Player_Data StoreAccount(int id, string pass)
    {
        PlayerPrefs.SetInt("player_id", id);
        PlayerPrefs.SetString("player_psw", pass);
        return Account(id, pass);
    }
}
