/*
 * Runs the device as an OSC server that accepts several clients, or as a client with a single main
 * link to a service it has discovered. OneTouchConnect publishes and browses services, and
 * OnServiceFound reports what it finds. Links send incoming messages to OnExternalMessage, which
 * queues them on the Dispatcher. Update drains that queue and DispatchMessage then calls the
 * handler registered for each address. Client ids map to IPs in ClientIps, and IPs map to Osc
 * links in _clientsByIp. Id -1 means the main link: the listener on a server, _mainClient on a
 * client. Update also sends keep-alives and drops links that have timed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkManager : MonoBehaviour	
{
	internal delegate void ClientEventHandler(int clientId);
	
	internal ClientEventHandler ClientDisconnected;
	
	internal delegate void VoidEventHandler();
	
	internal VoidEventHandler ServerDisconnected;
	
	internal bool AutoConnect;
	
	internal ClientEventHandler ClientConnected;
	
	internal VoidEventHandler ServerConnected;
	
	internal delegate void ServiceInfoHandler(ServiceInfo a_serviceInfo);
	
	internal ServiceInfoHandler ServiceDiscovered;
	
	internal VoidEventHandler RoomLost;
	
	internal App.OscDispatcher Dispatcher;

	internal App.OscConnector Connector;
	
	/// <summary>
	/// Maps client id to IP. It must stay in step with _clientsByIp, so AddClient, RemoveClient and
	/// DisconnectClients always change both maps.
	/// </summary>
	internal Dictionary<int, string> ClientIps;
	
	protected int _maxClient;
	
	protected bool _isServer;
	
	protected bool _isConnected;
	
	protected Osc _serverListener;
	
	protected Osc _mainClient;
	
	/// <summary>
	/// Incremented on each AddClient and never reset, not even by ResetManager, so an id is never
	/// given out twice during a session.
	/// </summary>
	protected int nextClientId;
	
	protected bool _isAdvertising;
	
	protected bool _hasRoom;
	
	protected bool _isSearching;
	
	public string serviceName;
	
	public string serviceType;
	
	public int listeningPort;
	
	/// <summary>
	/// One handler per address is shared by every link, so a handler cannot tell links apart except
	/// through the message sender.
	/// </summary>
	private Dictionary<string, App.AddressHandler> addressHandlers;
	
	protected Dictionary<string, Osc> _clientsByIp;

	public NetworkManager()
	{
		this.ClientIps = new Dictionary<int, string>();
		this._maxClient = 2;
		this._mainClient = new Osc();
		this.serviceName = "BF Game";
		this.serviceType = "_bfgame._tcp.";
		this.listeningPort = 10000;
		this.addressHandlers = new Dictionary<string, App.AddressHandler>();
		this._clientsByIp = new Dictionary<string, Osc>();
	}
	
	internal bool IsServer
	{
	    get
	    {
	        return this._isServer;
	    }
	}
	
	internal bool IsConnected
	{
	    get
	    {
	        return this._isConnected;
	    }
	}
	
	/// <summary>
	/// Scans the map in order and returns the first id whose IP matches. It returns -1 when none
	/// match, which callers would read as the main link.
	/// </summary>
	internal int FindClientId(string ip)
	{
		foreach (KeyValuePair<int, string> current in this.ClientIps)
		{
			if (current.Value == ip)
			{
				return current.Key;
			}
		}
		return -1;
	}
	
	internal Osc GetClientByIp(string ip)
	{
		Osc result = null;
		this._clientsByIp.TryGetValue(ip, out result);
		return result;
	}
	
	/// <summary>
	/// For an id of 0 or more, the ClientIps indexer throws KeyNotFoundException when the id is
	/// unknown. An empty IP gives null.
	/// </summary>
	internal Osc GetClient(int clientId)
	{
		Osc result = null;
		if (clientId == -1)
		{
			if (this.IsServer)
			{
				result = this._serverListener;
			}
			else
			{
				result = this._mainClient;
			}
		}
		else
		{
			string key = this.ClientIps[clientId];
			if (!string.IsNullOrEmpty(key))
			{
				result = this.GetClientByIp(key);
			}
		}
		return result;
	}
	
	internal int MaxClients
	{
	    get
	    {
	        return this._maxClient;
	    }
	    set
	    {
	        this._maxClient = value;
	    }
	}
	
	internal bool IsAdvertising
	{
	    get
	    {
	        return this._isAdvertising;
	    }
	}
	
	internal int ClientCount
	{
	    get
	    {
	        return this._clientsByIp.Count;
	    }
	}
	
	internal Osc MainClientConnection
	{
	    get
	    {
	        return this._mainClient;
	    }
	}
	
	internal bool IsSearching
	{
	    get
	    {
	        return this._isSearching;
	    }
	}
	
	internal void Awake()
	{
		this.ResetManager();
		OneTouchConnectEventHandler.ServiceFound += new OneTouchConnectEventHandler.ServiceChangeEventHandler(this.OnServiceFound);
	}
	
	/// <summary>
	/// Connector and Dispatcher are created only on the first call and kept after that. Everything
	/// else, including all registered handlers, is cleared.
	/// </summary>
	private void ResetManager()
	{
		this._clientsByIp.Clear();
		this.ClientIps.Clear();
		this.addressHandlers.Clear();
		this._isConnected = false;
		this._hasRoom = false;
		this._isServer = false;
		this.AutoConnect = false;
		this._isSearching = false;
		this._isAdvertising = false;
		if (this.Connector == null)
		{
			this.Connector = new App.OscConnector();
		}
		if (this.Dispatcher == null)
		{
			this.Dispatcher = new App.OscDispatcher { Network = this };
		}
	}
	
	/// <summary>
	/// Only the first handler given for an address is stored; later ones are ignored. The OSC link
	/// is still hooked up each time. On a server, clientId picks the listener (-1) or that client's
	/// link. On a client, clientId is ignored and _mainClient is always used.
	/// </summary>
	internal void RegisterAddressHandler(string address, App.AddressHandler handler, int clientId = -1)
	{
		if (string.IsNullOrEmpty(address))
		{
			return;
		}
		if (!this.addressHandlers.ContainsKey(address))
		{
			this.addressHandlers.Add(address, handler);
		}
		if (this._isServer)
		{
			if (clientId == -1)
			{
				if (this._serverListener != null)
				{
					this._serverListener.SetAddressHandler(address, new OscMessageHandler(this.OnExternalMessage));
				}
			}
			else
			{
				Osc osc = null;
				// Throws KeyNotFoundException if clientId was never added.
				this._clientsByIp.TryGetValue(this.ClientIps[clientId], out osc);
				if (osc != null)
				{
					osc.SetAddressHandler(address, new OscMessageHandler(this.OnExternalMessage));
				}
			}
		}
		else
		{
			this._mainClient.SetAddressHandler(address, new OscMessageHandler(this.OnExternalMessage));
		}
	}
	
	private void OnExternalMessage(OscMessage m)
	{
		// Messages are only queued here; they reach their handlers later, in Update on the main
		// thread.
		this.Dispatcher.EnqueueMessage(m);
	}
	
	internal void DispatchMessage(OscMessage message)
	{
		App.AddressHandler handler;
		string address = message.Address;
		// An address with no registered handler is dropped without notice.
		this.addressHandlers.TryGetValue(address, out handler);
		if (handler != null)
		{
			App.OscMessageArgs args = new App.OscMessageArgs(message);
			handler.Invoke(args);
		}
	}
	
	/// <summary>
	/// A negative id sends on _mainClient and stamps the local player IP as sender. Otherwise the
	/// id's link is used and the sender is stamped "Server". If the id or its IP is unknown,
	/// receiver stays null and senderIP stays empty.
	/// </summary>
	private void InitSend(int clientID, out Osc receiver, out string senderIP)
	{
		receiver = null;
		senderIP = string.Empty;
		if (clientID < 0)
		{
			receiver = this._mainClient;
			senderIP = Network.player.ipAddress;
		}
		else
		{
			string ip = null;
			if (!this.ClientIps.TryGetValue(clientID, out ip))
			{
				return;
			}
			if (!this._clientsByIp.TryGetValue(ip, out receiver))
			{
				return;
			}
			if (receiver != null)
			{
				receiver = this._clientsByIp[this.ClientIps[clientID]];
				senderIP = "Server";
			}
		}
	}
	
	internal void SendMessage(App.OscPayload payload, int clientId = -1)
	{
		Osc osc = new Osc();
		string senderIp = null;
		this.InitSend(clientId, out osc, out senderIp);
		// A null receiver means the client id could not be resolved, so nothing is sent.
		if (osc == null)
		{
			return;
		}
		if (senderIp == null)
		{
			return;
		}
		// The payload is rendered to text with the sender stamp and then parsed back into an
		// OscMessage for the link.
		OscMessage m = Osc.StringToOscMessage(payload.ToMessageString(senderIp));
		osc.Send(m);
	}
	
	internal void StartServer()
	{
		// _isServer is set even without a network. In that case no listener is opened.
		this._isServer = true;
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			this._serverListener = new Osc();
			// An empty remote IP and port 0 make the link only listen on listeningPort.
			this._serverListener = this.Connector.Open(this._serverListener, string.Empty, 0, this.listeningPort);
			this.Dispatcher.RegisterProtocolHandlers(-1);
		}
	}
	
	internal void StartAdvertising()
	{
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			// Any earlier publication is removed first, so only one is active.
			this.StopAdvertising();
			this._isAdvertising = true;
			OneTouchConnectInterface.PublishAService(this.serviceName, this.serviceType, this.listeningPort);
		}
	}
	
	internal void DisconnectIfConnected()
	{
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			if (this._isConnected)
			{
				this.DisconnectClients();
			}
		}
	}
	
	internal void StopAdvertising()
	{
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			this._isAdvertising = false;
			OneTouchConnectInterface.UnregisterAService();
		}
	}
	
	/// <summary>
	/// Closes every link and clears both maps without raising ClientDisconnected.
	/// </summary>
	private void DisconnectClients()
	{
		foreach (Osc current in this._clientsByIp.Values)
		{
			this.Connector.Close(current);
		}
		this.ClientIps.Clear();
		this._clientsByIp.Clear();
		this._isConnected = false;
	}
	
	/// <summary>
	/// Ids count up from nextClientId. Example: the first client gets id 0 and a link that sends to
	/// its IP on port 10000 and listens locally on 10000+1+0 = 10001; the next client listens on
	/// 10002. An IP that is already known keeps its Osc instance, which is reopened. Handlers are
	/// registered before ClientConnected fires and before /accept is sent back.
	/// </summary>
	internal void AddClient(string ip)
	{
		if (ip != null)
		{
			int clientId = this.nextClientId;
			this.ClientIps.Add(clientId, ip);
			this.nextClientId = clientId + 1;
			Osc osc = new Osc();
			if (!this._clientsByIp.ContainsKey(ip))
			{
				this._clientsByIp.Add(ip, osc);
			}
			this._clientsByIp[ip] = this.Connector.Open(this._clientsByIp[ip], ip, this.listeningPort, this.listeningPort + 1 + clientId);
			this._isConnected = true;
			this.Dispatcher.RegisterProtocolHandlers(clientId);
			if (this.ClientConnected != null)
			{
				this.ClientConnected.Invoke(clientId);
			}
			this.Dispatcher.SendConnectAccepted(clientId);
		}
	}
	
	internal void RemoveClient(int clientId)
	{
		// Negative ids, such as FindClientId's -1, are ignored. A non-negative unknown id throws
		// in the indexers.
		if (clientId >= 0)
		{
			// The link is closed before either map entry is removed, because both lookups go
			// through ClientIps[clientId].
			this.Connector.Close(this._clientsByIp[this.ClientIps[clientId]]);
			this._clientsByIp.Remove(this.ClientIps[clientId]);
			this.ClientIps.Remove(clientId);
			if (this.ClientCount == 0)
			{
				this._isConnected = false;
			}
			if (this.ClientDisconnected != null)
			{
				this.ClientDisconnected.Invoke(clientId);
			}
		}
	}
	
	internal bool HasClient(int clientId)
	{
		string key = string.Empty;
		if (!this.ClientIps.TryGetValue(clientId, out key))
		{
			return false;
		}
		Osc osc = null;
		// True only when the id maps to a non-empty IP that has a non-null link.
		return this._clientsByIp.TryGetValue(key, out osc) && !string.IsNullOrEmpty(key) && osc != null;
	}
	
	internal void StartSearching()
	{
		// Switches to client mode even when offline. Browsing happens only if the network is
		// reachable.
		this._isServer = false;
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			this.StopSearching();
			OneTouchConnectInterface.BrowseForServices(this.serviceType);
			this._isSearching = true;
		}
	}
	
	internal void StopSearching()
	{
		if (App.ServiceLocator<App.GameContext>.ServiceContainer.NetworkStatus.IsReachable)
		{
			OneTouchConnectInterface.StopSearching();
			this._isSearching = false;
		}
	}
	
	private void OnServiceFound(ServiceInfo info)
	{
		// Set for every service found, including this device's own. Update clears it again once
		// the service list is empty.
		this._hasRoom = true;
		// This device's own advertisement is skipped, so a device never reports or auto-connects
		// to itself.
		if (info.ipAddress != Network.player.ipAddress)
		{
			if (this.ServiceDiscovered != null)
			{
				this.ServiceDiscovered(info);
			}
			if (this.AutoConnect)
			{
				this.ConnectToService(info);
			}
		}
	}
	
	internal void ConnectToService(ServiceInfo serviceInfo)
	{
		// Opens the link and sends /connect, but _isConnected becomes true only when /accept
		// arrives and OnAccept calls MarkConnected.
		if (!this._isConnected)
		{
			this._mainClient = this.Connector.Open(this._mainClient, serviceInfo.ipAddress, serviceInfo.portNumber, this.listeningPort);
			this.Dispatcher.RegisterProtocolHandlers(-1);
			this.Dispatcher.SendConnectRequest();
		}
	}
	
	internal void DisconnectFromServer()
	{
		if (this._isConnected)
		{
			this._mainClient = this.Connector.Close(this._mainClient);
			this._isConnected = false;
			// ServerDisconnected is raised first, then ClientDisconnected with -1 for the main
			// link.
			if (this.ServerDisconnected != null)
			{
				this.ServerDisconnected.Invoke();
			}
			if (this.ClientDisconnected != null)
			{
				this.ClientDisconnected.Invoke(-1);
			}
		}
	}
	
	internal void MarkConnected()
	{
		if (!this._isConnected)
		{
			// Discovery stops once the server has accepted this device.
			this.StopSearching();
			this._isConnected = true;
			if (this.ClientConnected != null)
			{
				this.ClientConnected.Invoke(-1);
			}
		}
	}
	
	private void Update()
	{
		if (this._hasRoom)
		{
			// RoomLost fires once when the discovered list becomes empty. It can fire again only
			// after OnServiceFound sets _hasRoom again.
			if (OneTouchConnectEventHandler.getServices.Count == 0)
			{
				this._hasRoom = false;
				if (this.RoomLost != null)
				{
					this.RoomLost();
				}
			}
		}
		// Runs every frame, connected or not, so queued /connect and /accept messages are handled
		// before a connection exists.
		this.Dispatcher.ProcessPendingMessages();
		if (this._isConnected)
		{
			if (this.IsServer)
			{
				// Timed-out IPs are gathered first and removed after the loop, because
				// RemoveClient changes _clientsByIp, which cannot be modified while it is being
				// enumerated.
				List<string> timedOutIps = new List<string>();
				foreach (KeyValuePair<string, Osc> current in this._clientsByIp)
				{
					if (current.Value.IsKeepAliveDue())
					{
						this.Dispatcher.SendKeepAlive(this.FindClientId(current.Key));
						current.Value.ResetKeepAlive();
					}
					if (current.Value.IsTimedOut())
					{
						timedOutIps.Add(current.Key);
					}
				}
				foreach (string ip in timedOutIps)
				{
					this.RemoveClient(this.FindClientId(ip));
				}
				timedOutIps.Clear();
			}
			else
			{
				if (this._mainClient.IsKeepAliveDue())
				{
					this.Dispatcher.SendKeepAlive(-1);
					this._mainClient.ResetKeepAlive();
				}
				if (this._mainClient.IsTimedOut())
				{
					// On a client, a timed-out main link ends the session through
					// DisconnectFromServer, which raises the disconnect events.
					this.DisconnectFromServer();
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		// Stops discovery and publishing, unsubscribes from service events and closes every link
		// before the object goes away.
		OneTouchConnectInterface.StopSearching();
		OneTouchConnectInterface.UnregisterAService();
		OneTouchConnectEventHandler.ServiceFound -= new OneTouchConnectEventHandler.ServiceChangeEventHandler(this.OnServiceFound);
		OneTouchConnectInterface.OnApplicationQuit();
		this.DisconnectClients();
		this.Connector.Close(this._mainClient);
		this.Connector.Close(this._serverListener);
	}
}
