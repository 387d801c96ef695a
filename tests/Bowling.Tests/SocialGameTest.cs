using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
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

    /// <summary>A tiny local HTTP server on a free port: records each request and answers with the body its path maps to.</summary>
    protected sealed class LocalHttp : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Root;
        public readonly List<(string path, string body)> Requests = new List<(string, string)>();
        public readonly Dictionary<string, byte[]> Answers = new Dictionary<string, byte[]>();
        public readonly SemaphoreSlim Answered = new SemaphoreSlim(0);

        public LocalHttp()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Root);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = listener.GetContext();
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.Latin1).ReadToEnd();
                    lock (Requests) Requests.Add((ctx.Request.Url.PathAndQuery, body));
                    byte[] answer = Answers.TryGetValue(ctx.Request.Url.AbsolutePath, out var a) ? a : Encoding.UTF8.GetBytes("OK");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                    Answered.Release();
                }
            }
            catch (Exception) { } // listener stopped
        }

        /// <summary>Waits (bounded) until the server has answered one more request.</summary>
        public void WaitAnswered() => Assert.True(Answered.Wait(TimeSpan.FromSeconds(10)), "no HTTP request");

        public void Dispose() { listener.Stop(); listener.Close(); }
    }

}
