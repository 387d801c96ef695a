using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Common;
using ExitGames.Client.Photon;
using FSerialize;
using Managers;
using Models;
using UnityEngine;

/// <summary>
/// Base of the start, connect, sign-in and config tests: each test begins as a fresh process would
/// (the game's static singletons, connection state and static event subscribers cleared), and can
/// play the server's part for the API check and the config pieces.
/// </summary>
public abstract class ClientGameTest : GameTest
{
    protected ClientGameTest()
    {
        if (UnityEngine.PlayerHost.ResourcesFolder == null) UnityEngine.PlayerHost.ResourcesFolder = Resources();
        ResetStatics();
    }

    static string Resources([CallerFilePath] string file = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../002_Bowling/Resources"));

    public override void Dispose()
    {
        base.Dispose();
        ResetStatics();
    }

    static void ResetStatics()
    {
        SetStatic(typeof(Client.Core.Director), "_instance", null);
        SetStatic(typeof(Client.ResourceSystem.ResourceSystem), "_instance", null);
        SetStatic(typeof(PlayerManager), "Player", null);
        SetStatic(typeof(PlayerManager), "_playerAuthorized", false);
        SetStatic(typeof(Connector), "_server_base", null);
        SetStatic(typeof(Connector), "_state", Connector.ConnectState.STATE_OFFLINE);
        SetStatic(typeof(Connector), "cTimeToReconnect", 0f);
        SetStatic(typeof(Connector), "_isConnecting", false);
        Connector.wasDiscByServer = false;
        Connector.doReconnect = true;
        ConfigManager.IsAllConfigParseDone = false;
        foreach (Type t in new[] { typeof(Connector), typeof(ConfigManager), typeof(Receiver.PlayerReceiver), typeof(SystemManager), typeof(ClientSideManager) })
            foreach (EventInfo e in t.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                SetStatic(t, e.Name, null);
    }

    /// <summary>A frame budget for waits that include a connect, which the Photon client runs on a thread of its own.</summary>
    protected const int ConnectFrames = 20000;

    protected static void ResetStaticsForRestart() { ResetStatics(); }

    protected static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected static object GetField(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    protected List<OperationRequest> RequestsOf(byte code)
    {
        lock (Server.Requests) return Server.Requests.Where(r => r.OperationCode == code).ToList();
    }

    /// <summary>Starts the server stand-in and the game, and runs frames until the game server is reached.</summary>
    protected void StartConnected()
    {
        StartServer();
        StartGame(0);
        Xunit.Assert.True(RunUntil(() => Connector.IsConnected && RequestsOf(4).Count > 0, ConnectFrames));
    }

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
                return p.data == null
                    ? Reply(4, (1, CONF_WORK.CW_GET_CF), (2, pw), (3, (int)req.Parameters[3]), (4, new byte[0]), (5, false))
                    : Reply(4, (1, CONF_WORK.CW_GET_CF), (2, pw), (3, p.version), (4, p.data), (5, true));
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
        Xunit.Assert.True(RunUntil(() => ConfigManager.IsAllConfigParseDone, ConnectFrames));
    }

    protected static mdl_Player_Data Profile(int id, string pass)
    {
        var player = new mdl_Player_Data { p_ID = id, p_Pass = pass, p_Alias = "Bowler" + id, p_Balance = 250 };
        player.p_Achiv_List.Add(1, new mdl_Achievement(1) { ach_Progress = 0.5f });
        return player;
    }

    protected static Func<OperationRequest, OperationResponse> Success(byte code, mdl_Player_Data player) =>
        req => Reply(code, (1, (int)TRANS_ERROR_TYPE.NO_ERROR), (2, player.Serialize()));

    protected static void StoreAccount(int id, string pass)
    {
        PlayerPrefs.SetInt("player_id", id);
        PlayerPrefs.SetString("player_psw", pass);
    }

    protected static byte[] Text(string s) { return Utils.StringCompressor.CompressString(s); }
}
