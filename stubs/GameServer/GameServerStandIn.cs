// Stand-in for the game's Photon server (master and game server), which is not rebuilt.
// It accepts connects, answers the master join with a redirect to itself and a token, records every other
// request, and answers those only with the replies and events that its caller hands it. It computes no results.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace GameServer
{
    public class GameServerStandIn : IPhotonServer
    {
        private readonly byte masterJoin, addressKey, tokenKey;
        private readonly Dictionary<byte, Queue<Func<OperationRequest, OperationResponse>>> answers = new Dictionary<byte, Queue<Func<OperationRequest, OperationResponse>>>();
        public string Address { get; }
        public string Token { get; } = Guid.NewGuid().ToString("N");
        public List<OperationRequest> Requests { get; } = new List<OperationRequest>();
        public List<PhotonServerConnection> Connections { get; } = new List<PhotonServerConnection>();
        public Action<string> Log = Console.WriteLine;

        /// <summary>Registers at the address; masterJoin is the operation answered with the redirect, under the two parameter keys.</summary>
        public GameServerStandIn(string address, byte masterJoin, byte addressKey, byte tokenKey)
        {
            Address = address; this.masterJoin = masterJoin; this.addressKey = addressKey; this.tokenKey = tokenKey;
            PhotonServerRegistry.Register(address, this);
        }

        /// <summary>The next request with this operation code is answered by the reply built here.</summary>
        public void Answer(byte operationCode, Func<OperationRequest, OperationResponse> reply)
        {
            lock (answers)
            {
                if (!answers.TryGetValue(operationCode, out var queue)) answers[operationCode] = queue = new Queue<Func<OperationRequest, OperationResponse>>();
                queue.Enqueue(reply);
            }
        }

        /// <summary>Sends an event to every connected peer.</summary>
        public void SendEvent(EventData eventData)
        {
            foreach (var c in Connections.ToArray()) c.SendEvent(eventData);
        }

        public void OnConnect(PhotonServerConnection connection)
        {
            Connections.Add(connection);
            Log($"[server] connect {connection.AppName} at {connection.Address}");
        }

        public void OnDisconnect(PhotonServerConnection connection)
        {
            Connections.Remove(connection);
            Log($"[server] disconnect {connection.AppName}");
        }

        public void OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            if (request.OperationCode == masterJoin && connection.AppName == "Master")
            {
                Log($"[server] master join: redirect to {Address}");
                var response = new OperationResponse { OperationCode = masterJoin };
                response.Parameters[addressKey] = Address;
                response.Parameters[tokenKey] = Token;
                connection.SendResponse(response);
                return;
            }
            lock (Requests) Requests.Add(request);
            Log($"[server] request {request.OperationCode} ({Describe(request.Parameters)})");
            Func<OperationRequest, OperationResponse> reply = null;
            lock (answers)
                if (answers.TryGetValue(request.OperationCode, out var queue) && queue.Count > 0) reply = queue.Dequeue();
            if (reply != null) connection.SendResponse(reply(request));
        }

        static string Describe(Dictionary<byte, object> parameters)
        {
            if (parameters == null) return "";
            var parts = new List<string>();
            foreach (var p in parameters) parts.Add(p.Key + "=" + (p.Value is byte[] b ? b.Length + " bytes" : Convert.ToString(p.Value)));
            return string.Join(", ", parts);
        }
    }
}
