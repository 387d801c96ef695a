using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using UnityEngine;

/// <summary>
/// Base of the social-feature tests: the game connected to the server stand-in, the player taken as signed in
/// (with a profile cached by an earlier session, where given), and small web servers for the HTTP parts.
/// </summary>
public abstract class SocialGameTest : ClientGameTest
{
    /// <summary>Connects; a given profile is the one an earlier sign-in cached in PlayerPrefs, which the game loads at start.</summary>
    protected void StartConnected(bool authorized = true, Models.mdl_Player_Data cached = null)
    {
        if (cached != null) PlayerPrefs.SetString(Managers.PlayerManager.cashed_player, FSerialize.FastSerialize.SerializeToStr(cached));
        base.StartConnected();
        Managers.PlayerManager.isPlayerAuthorized = authorized;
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
