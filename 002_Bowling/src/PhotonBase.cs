/*
 * Acts as the Photon listener for one connect attempt: it opens the peer on a background thread,
 * services it from Connector.Update, and forwards responses, events and status codes to Connector
 * and OperationManager. A lock on the peer keeps Service from running while the connect call holds
 * it. _Connection_Status records whether Connect has been reported. Once ToOblivion is called, the
 * base drops responses, events and status callbacks, so a superseded base cannot disturb the next
 * one.
 */
using ExitGames.Client.Photon;
using Managers;
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Базовый коннектор к фотон непосредственно
/// </summary>
public class PhotonBase : IPhotonPeerListener
{
	private PhotonPeer _peer;
	/// <summary>
	/// Read by Connector.IsConnected and changed only in OnStatusChanged.
	/// </summary>
	public bool _Connection_Status;
	private readonly Connector _connector;
    public GAME_TYPE _game_type;
    
    private string _serverAddress;
	private string _appName;
	private object _initReqObject;
	private bool _isOblivioned;

    public PhotonBase(Connector connector)
	{
		 _connector = connector;
	}

	private void ConnectThreaded()
	{
		// The peer lock is held for the whole Connect call, so Update's TryEnter fails and Service
		// is skipped until it returns.
		lock (_peer)
		{
			_peer.Connect(_serverAddress, _appName, _initReqObject);
		}
	}

	public void Connect(PhotonPeer peer, string serverAddress, string appName, object initReqObject)
	{
		bool lockWasTaken = true;
		if (_peer != null)
		{
			// lockWasTaken is true when the previous peer's lock could not be entered, and then
			// nothing is stored or started.
			lockWasTaken = !Monitor.TryEnter(_peer);
			if (lockWasTaken)
			{
				return;
			}
		}

		// The old peer is kept so its lock can be released after _peer is replaced.
		PhotonPeer lockedPeer = _peer;
		_peer = peer;
		_serverAddress = serverAddress;
		_appName = appName;
		_initReqObject = initReqObject;
		var thread = new Thread(ConnectThreaded) { IsBackground = true };
		thread.Start();

		if (!lockWasTaken)
		{
			Monitor.Exit(lockedPeer);
		}

	}

	public void Disconnect()
	{
		// Only a peer that reported Connect is disconnected.
		if (_Connection_Status)
		{
			_peer.Disconnect();
		}
	}

	public void Update()
	{
		bool lockWasTaken = false;
		if (_peer != null)
		{
			// If the connect thread holds the lock, servicing is skipped for this frame.
			lockWasTaken = !Monitor.TryEnter(_peer);
			if (lockWasTaken)
			{
				return;
			}
			_peer.Service();
			if (!lockWasTaken)
			{
				Monitor.Exit(_peer);
			}
		}
	}

	public void DebugReturn(DebugLevel level, string message)
	{
		Loger.Log("DEBUG - " + message);
	}

	public void OnOperationResponse(OperationResponse operationResponse)
	{
        if (_isOblivioned)
		    return;
		 _connector.InternalOperationResponse(operationResponse);
        OperationManager.SwitchOperations(operationResponse);
	}

	public void OnEvent(EventData eventData)
	{
        if (_isOblivioned)
            return;
        OperationManager.SwitchEvent(eventData);
	}

	public void OnStatusChanged(StatusCode statusCode)
	{
        UnityEngine.Debug.Log("Status change " + statusCode);
        if (_isOblivioned)
            return;
        // A timeout before any Connect tells the connector the server is off.
        if ((!_Connection_Status) && (statusCode == StatusCode.TimeoutDisconnect))
        {
            _connector.ServerConnectionON(false);
        }
        // Only Connect sets the status true, and only the disconnect codes set it false. Other
        // codes, such as queue warnings, leave it as it is.
        switch (statusCode)
        {
            case StatusCode.Connect:
				_Connection_Status = true;
				// Requests the server time, so ServerTimeInMilliSeconds later becomes positive and
				// profiling starts.
				_peer.FetchServerTimestamp();
                break;
            case StatusCode.TimeoutDisconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerUserLimit:
            case StatusCode.DisconnectByServerLogic:
            case StatusCode.Disconnect:
                _Connection_Status = false;
                break;
            default:
                break;
        }
		// The connector sees every code after the flag is updated, so IsConnected already reflects
		// it.
		_connector.StatusChanged(statusCode);
		Loger.Log("DEBUG - StatusChange" + statusCode + " Con stat " + _Connection_Status);
	}

	public void SendOperation(byte code, Dictionary<byte, object> package, bool isNecessarily, bool profileNetwork)
	{
		if (profileNetwork)
		{
			PrepareTransportProfileData(package);
		}

		_peer.OpCustom(code, package, isNecessarily);
	}

	public void ToOblivion()
	{
		_isOblivioned = true;
	}

	private void PrepareTransportProfileData(Dictionary<byte, object> packet)
	{
		// Skipped until the server time is known; the keys are written into the caller's
		// dictionary.
		if (_peer.ServerTimeInMilliSeconds > 0)
		{
			packet[(byte)ParameterCode.SERVER_TIME] = _peer.ServerTimeInMilliSeconds;
			packet[(byte)ParameterCode.SERVER_RTT] = _peer.RoundTripTime;
			packet[(byte)ParameterCode.CLIENT_TIME] = DateTime.UtcNow.ToBinary();
		}
	}

}
