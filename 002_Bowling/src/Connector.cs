/*
 * Drives a two-stage Photon connection. The client first joins a master server with stored
 * credentials, then follows the master's redirect to a game server using the returned token.
 * Within each stage it retries through comma-separated relay addresses before going back to the
 * configured address. RunConnectSequence stores the credentials and calls TryConnect, which builds
 * a fresh PhotonBase and TCP peer; Connect then picks the application from _state. PhotonBase
 * reports back through StatusChanged and InternalOperationResponse, which either advance _state or
 * arm the reconnect timer that Update counts down. All connection state is static and belongs to
 * the single instance kept by OnConnectorAwake.
 */
using System.Collections.Generic;
using Managers;
using ExitGames.Client.Photon;
using UnityEngine;
using System;
using Facebook.Unity;

public class Connector : MonoBehaviour
{
    private const float timeToTryReconnect = 2f;
    private const string SERVER_ADRESS = "photon.server.example:5055";
    private const string BETA_TEST_SERVER_ADRESS = "203.0.113.10:5055";

    /// <summary>
    /// Progresses from offline through master connecting and connected to game connecting and
    /// connected; Connect and StatusChanged read it to choose what to send and what a reply means.
    /// </summary>
    public enum ConnectState
    {
        STATE_OFFLINE,
        STATE_MASTER_CONNECTING,
        STATE_MASTER_CONNECTED,
        STATE_GAME_CONNECTING,
        STATE_GAME_CONNECTED
    }

    public static GAME_TYPE curent_game_type = GAME_TYPE.GT_Bowling;
    private static PhotonBase _server_base;
    /// <summary>
    /// Seconds left before Update retries; zero or below means no retry is pending, and TryConnect
    /// resets it to 0 so it never runs during an attempt.
    /// </summary>
    private static float cTimeToReconnect = 0.0f;
    /// <summary>
    /// api версия
    /// </summary>
    public static string Client_API_Version = "0.25.32";
    public static string Server_API_Version = "0.25.32";
    public static string redirectTo = string.Empty;

    private static PhotonPeer peer;
    private static bool _enableProfiling = true;
	/// <summary>
	/// Volatile so each read sees the latest written value across threads, since PhotonBase
	/// connects on a background thread.
	/// </summary>
	private static volatile ConnectState _state = ConnectState.STATE_OFFLINE;

    /// <summary>
    /// True while an attempt is in flight, so Update pumps the peer instead of counting down;
    /// StatusChanged clears it to arm a retry, or sets it after a server kick so Update stays idle.
    /// </summary>
    private static bool _isConnecting = false;
    
    public static Connector _instance = null;
    public static PhotonBase server { get { return _server_base; } }
    public static Managers.NetworkAvatarManager ava_worker;
    public static Managers.NetworkReplayManager rep_worker;
    public static Managers.NetworkShareReplayManager shr_worker;
    /// <summary>
    /// While false, Update holds the reconnect timer where it is, so no retry fires.
    /// </summary>
    public static bool doReconnect = true;

    /// <summary>
    /// Set after a server-logic disconnect; while true, Update does nothing but the reachability
    /// check until ReconnectAfterServerDisconnect clears it.
    /// </summary>
    public static bool wasDiscByServer = false;

    public static bool IsConnected
    {
        get
        {
            if (server == null)
                return false;
            // Needs both the game-server state and the transport flag, so an open master
            // connection still counts as not connected.
            return _state == ConnectState.STATE_GAME_CONNECTED && server._Connection_Status;
        }
    }

    /// <summary>
    /// Action on server status changed
    /// </summary>
    public static event ServerConnectStatusEventHandler serverStatusChanged;

    /// <summary>
    /// Event on is server was connected
    /// </summary>
    public static event Action<bool> isServerConnectOn;

    /// <summary>
    /// Event on is server connection error
    /// </summary>
    public static event Action<API_faild> isAPIError;
    /// <summary>
    /// Event on server connected
    /// </summary>
    public static event ActionEventHandler serverConnected;
    /// <summary>
    /// Event on server disconnected
    /// </summary>
    public static event ActionEventHandler serverDisconnected;
    /// <summary>
    /// Event on disconnected by server
    /// </summary>
    public static event ActionEventHandler disconectByServer;
    /// <summary>
    /// Calls when connector instance creation is finished. According to singleton doesn't work for existing instance
    /// </summary>
    public static event Action instanceCreated;

    private bool wasConnected;
    private static string _masterToken = string.Empty;
    private static Dictionary<byte, object> _masterServerInitObject;
    /// <summary>
    /// Addresses still to try for the current stage; each TryConnect rebuilds it, and it is emptied
    /// once the game server connects.
    /// </summary>
    private static Queue<string> _relays;

    public void OnConnectorAwake()
    {
        // Only the first instance survives scene loads and sets up the managers; any later one
        // destroys its own GameObject, so instanceCreated fires once.
        if (_instance == null)
        {
            DontDestroyOnLoad(transform.gameObject);
            _isConnecting = false;
            _instance = this;
            Managers.ConfigManager.Init();
            Managers.FriendsManager.Init();
            ava_worker = transform.gameObject.AddComponent<Managers.NetworkAvatarManager>();
			ava_worker.Init();
			rep_worker = transform.gameObject.AddComponent<Managers.NetworkReplayManager>();
			rep_worker.Init();
			shr_worker = transform.gameObject.AddComponent<Managers.NetworkShareReplayManager>();
			QueryCasher.loadCashed();
            if (instanceCreated != null)
            {
                instanceCreated();
            }
        }
        else
        {
            Destroy(gameObject);
        }
        
    }

    public void UpdatePlayerCredentials(long p_id, string pwd)
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        string fb_id = string.Empty;
        // The Facebook id stays empty unless the SDK reports a login with a current token.
        if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null)
        {
            fb_id = AccessToken.CurrentAccessToken.UserId;
        }
        Dictionary<byte, object> info_to_send = new Dictionary<byte, object>();
        info_to_send.Add((byte)ParameterCode.PLAYER_ID, p_id);
        info_to_send.Add((byte)ParameterCode.PLAYER_PSW, pwd);
        info_to_send.Add((byte)ParameterCode.PLAYER_DEVICE_ID, deviceId);
        info_to_send.Add((byte)ParameterCode.PLAYER_FB_ID, fb_id);
        // Stored rather than sent: the same dictionary is the init object for every master connect
        // and the body of MASTER_JOIN.
        _masterServerInitObject = info_to_send;
    }

    public void RunConnectSequence(long p_id, string pwd)
    {
        UpdatePlayerCredentials(p_id, pwd);
        // Connect acts only in the connecting states, so the state must be set before TryConnect.
        _state = ConnectState.STATE_MASTER_CONNECTING;
        TryConnect(ProjectConfiguration.Instance.ConfigurationData.ServerAdress, ProjectConfiguration.Instance.ConfigurationData.ServerRelays);
    }

    private void TryConnect(string connect_adress= "203.0.113.11:5055", string relays = null)
    {
        Debug.Log(connect_adress);
	    // A null relays string gives an empty queue; empty entries are skipped, so "a,,b" queues
	    // a, then b.
	    _relays = new Queue<string>();
	    var relaysList = ((string) relays)?.Split(',');
	    if (relaysList != null)
	    {
		    foreach (var rel in relaysList)
		    {
			    if(string.IsNullOrEmpty(rel))
				    continue;
			    _relays.Enqueue(rel);
			}
		}

		// Cleared so Update does not fire a retry while this attempt runs.
		cTimeToReconnect = 0.0f;
        // A new PhotonBase is made for every attempt, replacing the previous one in the static
        // field.
        _server_base = new PhotonBase(this);
        _server_base._game_type = curent_game_type;
        OperationManager.SetGameOperationManager(_server_base._game_type);
        // TCP with CRC checks; the peer gives up after 30000 ms without a reply.
        peer = new PhotonPeer(_server_base, ConnectionProtocol.Tcp)
        {
            CrcEnabled = true,
			DisconnectTimeout = 30000
        };
        Connect(connect_adress);
    }


    void Update()
    {

        // With no network reachability, an established game connection is torn down and reported
        // at once instead of waiting for a timeout.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (IsConnected)
            {
                Disconnect();
                _state = ConnectState.STATE_OFFLINE;
                if (serverDisconnected != null)
                {
                    serverDisconnected();
                }
            }
        }
        else if (!wasDiscByServer)
        {
            // While an attempt is running, the peer is serviced every frame so Photon callbacks
            // are dispatched from Update.
            if (_isConnecting && server != null)
                server.Update();
            else if (!_isConnecting)
            {
                if (cTimeToReconnect > 0f && doReconnect)
                {
                    cTimeToReconnect -= Time.deltaTime;
                    if (cTimeToReconnect <= .0f)
                    {
                        Logger.Global.LogInfo("Trying to reconnect " + Time.realtimeSinceStartup);
				        // Each expiry tries the next relay and passes the rest along, so "a,b"
				        // tries a with "b", then b with "". A relay attempt keeps the current
				        // _state, except that a dropped master connection goes back to connecting.
				        // When no relays are left, the full master sequence restarts from
				        // configuration.
				        if (_relays.Count > 0)
				        {
						    if (_state == ConnectState.STATE_MASTER_CONNECTED)
							    _state = ConnectState.STATE_MASTER_CONNECTING;
						    var con = _relays.Dequeue();
						    TryConnect(con, string.Join(",", _relays.ToArray()));
                        }
						else{
							_state = ConnectState.STATE_MASTER_CONNECTING;
					        TryConnect(ProjectConfiguration.Instance.ConfigurationData.ServerAdress, ProjectConfiguration.Instance.ConfigurationData.ServerRelays);
						}
                    }
                }
            }
            else Logger.Global.LogInfo("Connecting to server");
        }
    }

    void OnApplicationQuit()
    {
        Disconnect();
    }

    private void Connect(string connect_adress)
    {
	    
		_isConnecting = true;
        Debug.Log("Connecting to server here " + _isConnecting);
        // Master attempts send the stored credentials as the init object, and game attempts send
        // the token from MASTER_JOIN; in any other state nothing is sent.
        switch (_state)
        {
            case ConnectState.STATE_MASTER_CONNECTING:
                server.Connect(peer, connect_adress, "Master", _masterServerInitObject);
                break;
            case ConnectState.STATE_GAME_CONNECTING:
                server.Connect(peer, connect_adress, "MySeltenorServer", _masterToken);
                break;
            default:
                break;
        }

    }

    public static void Disconnect()
    {
        // Static so it works without an instance; PhotonBase only disconnects a peer that has
        // reported Connect.
        if (server != null)
        {
            server.Disconnect();
        }
    }

    #region Network callback functions
    public void StatusChanged(StatusCode statusCode)
    {
        Debug.Log("Connection changed " + statusCode + " wasConnected " + wasConnected + " _isConnecting " + _isConnecting);
        switch (statusCode)
        {
			// These connect failures go to analytics with whether a cached player entry exists in
			// PlayerPrefs; the disconnect handling below still runs afterwards.
			case StatusCode.ExceptionOnConnect://1023:
			case StatusCode.SecurityExceptionOnConnect://1022:
			case StatusCode.SendError://1030
			case StatusCode.InternalReceiveException://1039:
			case StatusCode.DisconnectByServerUserLimit://1042:
				var bal = PlayerPrefs.GetString("cashed_player");
				var isNew = string.IsNullOrEmpty(bal);
				Debug.LogError($"Can't connect error code {statusCode} in new player {isNew}");
				ClientAnalitics.Instance.ErrorOnConnect(statusCode.ToString(), isNew);
				break;
		}
		if (statusCode == StatusCode.Connect)
		{
			switch (_state)
			{
			    case ConnectState.STATE_MASTER_CONNECTING:
				    _state = ConnectState.STATE_MASTER_CONNECTED;
				    // On master connect, the stored credentials go out as MASTER_JOIN, and the
				    // reply arrives in InternalOperationResponse.
				    Sender((byte)OperationCodes.MASTER_JOIN, _masterServerInitObject, true);
				    break;
			    case ConnectState.STATE_GAME_CONNECTING:
				    _state = ConnectState.STATE_GAME_CONNECTED;
				    if (serverConnected != null) {
					    serverConnected();
				    }
				    wasConnected = true;
				    // Cleared so that a later drop skips this stage's relays and restarts from the
				    // configured master address.
				    _relays.Clear();
				    break;
			}
            
		}
		else if (!IsConnected)
		{
			//  Если значение публичной переменной wasConnected равно true, и при этом клиент отключен от сервера, сигналим об этом
			if (wasConnected)
			{
				//  Если статус код равен 1043, выводим сообщение о том что отключились по серверу
				if (statusCode == StatusCode.DisconnectByServerLogic)
				{
					Debug.Log("Was disconnected by server " + _state);
					wasDiscByServer = true;
				}
				//  Сигналим, что отключились от сервера в любом случае (так же отключили обычным методом)
				if (serverDisconnected != null)
				{
					serverDisconnected();
				}
				wasConnected = false;
			}
			//  Если мы  не КИКнуты с сервера, начинаем попытки переподключиться
			if ((statusCode != StatusCode.DisconnectByServerLogic) && (!wasDiscByServer) || (statusCode == StatusCode.DisconnectByServerLogic && _state == ConnectState.STATE_MASTER_CONNECTED))
			{
				cTimeToReconnect = timeToTryReconnect;
				_isConnecting = false;
				PlayerManager.isPlayerAuthorized = false;
				Debug.Log("IS CONNECT STATE " + _isConnecting);
			}
			else
			{
				// After a kick the timer is 0 and _isConnecting stays true, so Update neither
				// pumps nor retries, and the base is dropped; ReconnectAfterServerDisconnect
				// undoes this.
				Debug.Log("Was disconnected by server " + _state);
				PlayerManager.isPlayerAuthorized = false;
				cTimeToReconnect = 0;
				_isConnecting = true;
				wasDiscByServer = true;
				Disconnect();
				_server_base = null;
			}
		}
        // Every status code, including Connect, is logged and then broadcast with the state it
        // produced.
        Dictionary<TypeData, object> filter = new Dictionary<TypeData, object>();
        filter.Add(TypeData.NEW_SERVER_STATUS, (int)statusCode);
        InfoManager.SendEvent(LOG_EVENTS.SERVER_STATUS, filter);
        if (serverStatusChanged != null)
        {
            serverStatusChanged(_state, statusCode);
        }
    }

    /// <summary>
    /// Trying to reconnect to server after it disconnect client one more
    /// Call if necessary
    /// </summary>
    public static void ReconnectAfterServerDisconnect()
    {
        doReconnect = true;
        // One second, shorter than the 2 s used after an ordinary drop; clearing the flags lets
        // Update count it down.
        cTimeToReconnect = 1.0f;
        _isConnecting = false;
        PlayerManager.isPlayerAuthorized = false;
        wasDiscByServer = false;
    }

    public static void Sender(byte code, Dictionary<byte, object> package, bool isNecessarily = true)
    {
        // Requires server to exist, that is, after TryConnect; with profiling on, PhotonBase may
        // write timing keys into package itself.
        server.SendOperation(code, package, isNecessarily, _enableProfiling);
    }
    /// <summary>
    /// Mean that current server is ON
    /// </summary>
    /// <param name="isConnectionOn"></param>
    public void ServerConnectionON(bool isConnectionOn)
    {
        // A true value is passed on only once the game server is connected, while false is passed
        // on whenever someone is subscribed.
        if(isServerConnectOn != null)
            if (_state == ConnectState.STATE_GAME_CONNECTED || isConnectionOn == false)
            {
                isServerConnectOn(isConnectionOn);
            }
        Loger.Log(isConnectionOn.ToString());
    }

    public static void _Returned_NoValidAPIVersion(API_faild i)
    {
        // The connection is closed before isAPIError is raised.
        Disconnect();
        if (isAPIError != null)
        {
            isAPIError(i);
        }
    }
    public void InternalOperationResponse(OperationResponse response)
    {
        // Используется для миграции с мастер на игровые сервера
        switch (response.OperationCode)
        {
            case(byte)OperationCodes.MASTER_JOIN:
                if (response.ReturnCode == (int)StatusCodes.Success)
                {
                    // Address and token are read with the indexer, so both must be present in a
                    // successful reply; relays are optional and stay null when absent.
                    redirectTo = response.Parameters[(byte)ParameterCode.SERVER_ADRESS].ToString();
					string token = response.Parameters[(byte)ParameterCode.SERVER_TOKEN].ToString();
					string svea_deviceId = String.Empty;
					string svea_mac = String.Empty;
					string svea_relays = null;
					if(response.Parameters.TryGetValue((byte)ParameterCode.SERVER_RELAYS, out var relays)){
						svea_relays = (string) relays;
					}
					if (response.Parameters.ContainsKey((byte)ParameterCode.SVEA_DEVICE_ID))
					{
						svea_deviceId = response.Parameters[(byte)ParameterCode.SVEA_DEVICE_ID].ToString();
					}
					if (response.Parameters.ContainsKey((byte)ParameterCode.SVEA_MAC))
					{
						svea_mac = response.Parameters[(byte)ParameterCode.SVEA_MAC].ToString();
					}
					// The old base is muted first, so its disconnect callback never reaches
					// StatusChanged to arm a retry; OperationManager still receives this same
					// response after the method returns.
					_server_base.ToOblivion();
                    Disconnect();
                    _masterToken = token;
                    // Setting the state before TryConnect makes Connect send the token to the game
                    // application.
                    _state = ConnectState.STATE_GAME_CONNECTING;
                    TryConnect(redirectTo, svea_relays);
                }
                break;
        }
    }
	/// <summary>
	/// Acts only when a server kick is pending.
	/// </summary>
	internal static void resetSequence() {
		if (wasDiscByServer) {
			ReconnectAfterServerDisconnect ();
		}
	}

	#endregion

}
