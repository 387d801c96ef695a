// Stand-in for the Photon client (ExitGames.Client.Photon): PhotonPeer over an in-process transport (PhotonServerRegistry).
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum StatusCode
    {
        SecurityExceptionOnConnect = 1022, ExceptionOnConnect = 1023, Connect = 1024, Disconnect = 1025,
        Exception = 1026, QueueOutgoingUnreliableWarning = 1027, SendError = 1030, QueueOutgoingReliableWarning = 1031,
        QueueOutgoingAcksWarning = 1032, QueueIncomingReliableWarning = 1033, QueueIncomingUnreliableWarning = 1035,
        QueueSentWarning = 1037, ExceptionOnReceive = 1039, InternalReceiveException = 1039, TimeoutDisconnect = 1040,
        DisconnectByServer = 1041, DisconnectByServerTimeout = 1041, DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043, EncryptionEstablished = 1048, EncryptionFailedToEstablish = 1049
    }

    public interface IPhotonPeerListener
    {
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    /// <summary>A game-server stand-in, reached at the "host:port" it is registered under.</summary>
    public interface IPhotonServer
    {
        /// <summary>A peer connected; connection.AppName and connection.CustomData hold what it sent.</summary>
        void OnConnect(PhotonServerConnection connection);
        /// <summary>An operation the peer sent (handed over inside the peer's Service()).</summary>
        void OnOperationRequest(PhotonServerConnection connection, OperationRequest request);
        /// <summary>The peer disconnected itself.</summary>
        void OnDisconnect(PhotonServerConnection connection);
    }

    /// <summary>Where in-process servers register; PhotonPeer.Connect looks the address up here.</summary>
    public static class PhotonServerRegistry
    {
        private static readonly ConcurrentDictionary<string, IPhotonServer> servers = new ConcurrentDictionary<string, IPhotonServer>();
        public static void Register(string address, IPhotonServer server) { servers[address] = server; }
        public static IPhotonServer Find(string address) { return address != null && servers.TryGetValue(address, out var s) ? s : null; }
        public static void Clear() { servers.Clear(); }
    }

    /// <summary>The server's side of one peer's connection. Replies and events sent here reach the
    /// peer's listener in its next Service(); any thread may call these.</summary>
    public class PhotonServerConnection
    {
        private readonly PhotonPeer peer;
        public string Address { get; }
        public string AppName { get; }
        public object CustomData { get; }
        public bool IsConnected => peer.connection == this;
        internal PhotonServerConnection(PhotonPeer peer, string address, string appName, object customData) { this.peer = peer; Address = address; AppName = appName; CustomData = customData; }
        public void SendResponse(OperationResponse response) { if (IsConnected) peer.incoming.Enqueue(l => l.OnOperationResponse(response)); }
        public void SendEvent(EventData eventData) { if (IsConnected) peer.incoming.Enqueue(l => l.OnEvent(eventData)); }
        /// <summary>The server drops the peer (DisconnectByServerLogic unless another code is given).</summary>
        public void Disconnect(StatusCode code = StatusCode.DisconnectByServerLogic) { if (peer.Drop(this)) peer.incoming.Enqueue(l => l.OnStatusChanged(code)); }
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener listener;
        internal readonly ConcurrentQueue<System.Action<IPhotonPeerListener>> incoming = new ConcurrentQueue<System.Action<IPhotonPeerListener>>();
        private readonly ConcurrentQueue<OperationRequest> outgoing = new ConcurrentQueue<OperationRequest>();
        internal volatile PhotonServerConnection connection;
        private IPhotonServer server;
        private int timestampFetchedAt = -1;

        public bool CrcEnabled { get; set; }
        public int DisconnectTimeout { get; set; }
        public int RoundTripTime => 0;
        /// <summary>0 until FetchServerTimestamp; then the shared clock (the server runs in this process).</summary>
        public int ServerTimeInMilliSeconds => timestampFetchedAt < 0 ? 0 : System.Environment.TickCount & int.MaxValue;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) { this.listener = listener; }

        /// <summary>Starts connecting; the outcome (Connect, or ExceptionOnConnect then Disconnect) arrives in Service().</summary>
        public bool Connect(string serverAddress, string applicationName, object custom)
        {
            if (connection != null) return false;
            var found = PhotonServerRegistry.Find(serverAddress);
            if (found == null)
            {
                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.ExceptionOnConnect));
                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Disconnect));
                return true;
            }
            server = found;
            var c = new PhotonServerConnection(this, serverAddress, applicationName, custom);
            connection = c;
            incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Connect));
            found.OnConnect(c);
            return true;
        }

        public void Disconnect()
        {
            var c = connection;
            if (c == null || !Drop(c)) return;
            server.OnDisconnect(c);
            incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Disconnect));
        }

        internal bool Drop(PhotonServerConnection c)
        {
            lock (incoming) { if (connection != c) return false; connection = null; }
            while (outgoing.TryDequeue(out _)) { }
            return true;
        }

        /// <summary>Queues the operation; it goes to the server in the next Service(). False when not connected.</summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (connection == null) return false;
            outgoing.Enqueue(new OperationRequest { OperationCode = customOpCode, Parameters = customOpParameters });
            return true;
        }

        public void FetchServerTimestamp() { if (connection != null) timestampFetchedAt = System.Environment.TickCount; }

        /// <summary>Hands queued status changes, responses and events to the listener, then sends queued operations.</summary>
        public void Service()
        {
            for (int n = incoming.Count; n > 0 && incoming.TryDequeue(out var call); n--) call(listener);
            var c = connection;
            while (c != null && connection == c && outgoing.TryDequeue(out var request)) server.OnOperationRequest(c, request);
        }
    }
}
