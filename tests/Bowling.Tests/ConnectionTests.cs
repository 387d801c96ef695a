using System.Collections.Generic;
using System.Linq;
using Common;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = Connector.ConnectState;

/// <summary>Jobs 3 and 34: connecting through the master server to the game server, and the version gate.</summary>
public class ConnectionTests : ClientGameTest
{
    [Fact]
    public void ConnectFollowsMasterRedirectToGameServerAndAsksApiCheck()
    {
        var statuses = new List<(State, StatusCode)>();
        bool connected = false;
        Connector.serverStatusChanged += (state, code) => statuses.Add((state, code));
        Connector.serverConnected += () => connected = true;

        StartConnected();

        var game = Server.Connections.Single();
        Assert.Equal("MySeltenorServer", game.AppName);
        Assert.Equal(Server.Token, game.CustomData);
        Assert.Equal(Server.Address, Connector.redirectTo);
        // The master connection is put aside before it is closed, so its Disconnect is not reported.
        Assert.Equal(new[] { (State.STATE_MASTER_CONNECTED, StatusCode.Connect), (State.STATE_GAME_CONNECTED, StatusCode.Connect) }, statuses);
        Assert.True(connected);
        var check = Sent(4).Single();
        Assert.Equal(CONF_WORK.CW_GAME_TYPE, check.Parameters[1]);
        Assert.Equal(Connector.Client_API_Version, check.Parameters[2]);
    }

    [Fact]
    public void ConnectTriesRelayAfterCountdownAndReconnectsAfterDrops()
    {
        var config = ProjectConfiguration.Instance.ConfigurationData;
        string relays = config.ServerRelays;
        var failedAt = new List<float>();
        int disconnected = 0;
        Connector.serverStatusChanged += (state, code) => { if (code == StatusCode.ExceptionOnConnect) failedAt.Add(Time.time); };
        Connector.serverDisconnected += () => disconnected++;
        try
        {
            // Nothing answers at the configured address; the relay (an empty entry is skipped) has a server.
            config.ServerRelays = ",127.0.0.1:5056";
            StartServer("127.0.0.1:5056");
            StartGame(0);
            Assert.True(RunUntil(() => failedAt.Count > 0, ConnectFrames));
            // The relay is tried only when the 2 s countdown has run out.
            Assert.True(RunUntil(() => Server.Connections.Count > 0 || Time.time > failedAt[0] + 1.95f, ConnectFrames));
            Assert.Empty(Server.Connections);
            Assert.True(RunUntil(() => Server.Connections.Count > 0, ConnectFrames));
            Assert.Single(failedAt);
            Assert.True(RunUntil(() => Connector.IsConnected, ConnectFrames));

            // An ordinary drop counts down and starts over from the configured address, then the relay.
            Server.Connections.Single(c => c.IsConnected).Disconnect(StatusCode.TimeoutDisconnect);
            PlayerHost.Frames(60);
            Assert.Equal(1, disconnected);
            Assert.False(Connector.IsConnected);
            Assert.True(RunUntil(() => Connector.IsConnected, ConnectFrames));
            Assert.Equal(2, failedAt.Count);

            // A kick by the server is not retried until the client asks for it.
            Server.Connections.Single(c => c.IsConnected).Disconnect(StatusCode.DisconnectByServerLogic);
            PlayerHost.Frames(600);
            Assert.Equal(2, disconnected);
            Assert.DoesNotContain(Server.Connections, c => c.IsConnected);
            Connector.ReconnectAfterServerDisconnect();
            Assert.True(RunUntil(() => Connector.IsConnected, ConnectFrames));
        }
        finally { config.ServerRelays = relays; }
    }

    [Fact]
    public void MasterDroppedBeforeItsJoinReplyFailsOverToTheRelay()
    {
        var config = ProjectConfiguration.Instance.ConfigurationData;
        string relays = config.ServerRelays;
        try
        {
            config.ServerRelays = "127.0.0.1:5056";
            // The master at the configured address takes the connect but never answers the join; the relay is whole.
            var master = new GameServer.GameServerStandIn(config.ServerAdress, 255, 0, 0) { Log = s => { } };
            StartServer("127.0.0.1:5056");
            StartGame(0);
            Assert.True(RunUntil(() => master.Requests.Count > 0, ConnectFrames));
            master.Connections.Single().Disconnect(StatusCode.TimeoutDisconnect);
            Assert.True(RunUntil(() => Connector.IsConnected, ConnectFrames));
        }
        finally { config.ServerRelays = relays; }
    }

    [Fact]
    public void QueueWarningKeepsTheConnectionUp()
    {
        int disconnected = 0;
        Connector.serverDisconnected += () => disconnected++;
        StartConnected();
        // The Photon client reports a full incoming queue on a live connection.
        Connector.server.OnStatusChanged(StatusCode.QueueIncomingReliableWarning);
        PlayerHost.Frames(5);
        Assert.True(Connector.IsConnected);
        Assert.Equal(0, disconnected);
    }

    [Fact]
    public void WrongApiVersionDisconnectsAndShowsTheUpdateScreens()
    {
        StartConnected();
        var gate = new GameObject("VersionControl").AddComponent<VersionControl>();
        gate.blur = new GameObject("Blur");
        gate.blur.SetActive(false);
        var screen = new GameObject("WrongVersion");
        screen.AddComponent<Canvas>().enabled = false;
        screen.AddComponent<GraphicRaycaster>().enabled = false;
        screen.AddComponent<wrongVersion>();

        // The server's answer to the API check, as the Photon client hands it on.
        Feed(4, (1, CONF_WORK.CW_GAME_TYPE), (2, false), (3, API_faild.AV_SERVER));
        Assert.True(RunUntil(() => Server.Connections.Count == 0));
        Assert.True(screen.GetComponent<Canvas>().enabled);
        Assert.True(screen.GetComponent<GraphicRaycaster>().enabled);
        Assert.False(gate.blur.activeSelf);
        Assert.DoesNotContain(Sent(4), r => (CONF_WORK)r.Parameters[1] != CONF_WORK.CW_GAME_TYPE);

        // A client too old for the server brings up the blocking update alert.
        Assert.True(RunUntil(() => Connector.IsConnected, ConnectFrames));
        Feed(4, (1, CONF_WORK.CW_GAME_TYPE), (2, false), (3, API_faild.AV_CLIENT));
        Assert.True(gate.blur.activeSelf);
    }
}
