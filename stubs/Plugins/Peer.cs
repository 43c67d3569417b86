// Stand-in for the other device of a networked game, played in this process over the Osc link on 127.0.0.1.
// As the TV (device scene) it publishes the game's service at its own address and answers the phone-side protocol:
// /connect -> /accept, /join -> /joined CHARINDEX, /ready -> /start, then /tv once it is ready, /ping -> /ping.
// As the phone (network match) it connects to the game's server and sends "/swing ADDRESS SIDE POWER" when asked.
// Its address only names it: UDPPacketIO.RouteDevice gives it its own ports on 127.0.0.1.
using System.Collections.Generic;
using UnityEngine;

public enum PeerRole
{
	Tv,
	Phone,
}

public class Peer : MonoBehaviour
{
	private const string TvAddress = "peer-tv.local";
	private const string PhoneAddress = "peer-phone.local";
	private const int PortOffset = 100;
	private const string ServiceName = "BF Game";
	private const string ServiceType = "_bfgame._tcp.";
	// TV: the time before the TV is ready after the start.
	private const float TvReadyDelay = 2f;

	private static Peer current;

	public PeerRole role = PeerRole.Tv;
	// The port every device of the game listens on (the game's NetworkManager.listeningPort).
	public int port = 10000;
	// TV: the character given to the joining phone.
	public int characterIndex;

	private readonly Queue<OscMessage> received = new Queue<OscMessage>();
	private Osc osc;
	private ServiceInfo service;
	private float tvReadyAt = -1f;

	private string Address
	{
		get { return role == PeerRole.Tv ? TvAddress : PhoneAddress; }
	}

	private void Start()
	{
		if (current != null)
			current.Close();
		current = this;
		UDPPacketIO.RouteDevice(Address, PortOffset);
		UDPPacketIO io = new UDPPacketIO();
		// TV: answers the phone (the game, at 127.0.0.1); phone: sends to the game's server listener.
		io.init(Network.player.ipAddress, port, port + PortOffset);
		osc = new Osc();
		foreach (string address in new[] { "/connect", "/accept", "/ping", "/join", "/ready", "/rejoin", "/readycheck", "/select", "/event" })
			osc.SetAddressHandler(address, Receive);
		osc.init(io);
		if (role == PeerRole.Tv)
		{
			service = new ServiceInfo { name = ServiceName, ipAddress = TvAddress, portNumber = port };
			OneTouchConnectInterface.Publish(ServiceType, service);
		}
		else
			Send("/connect");
	}

	// Osc reader thread: kept for the frame.
	private void Receive(OscMessage m)
	{
		lock (received)
			received.Enqueue(m);
	}

	private void Update()
	{
		while (true)
		{
			OscMessage m;
			lock (received)
			{
				if (received.Count == 0)
					break;
				m = received.Dequeue();
			}
			Answer(m);
		}
		if (tvReadyAt >= 0f && Time.time >= tvReadyAt)
		{
			tvReadyAt = -1f;
			Send("/tv");
		}
	}

	private void Answer(OscMessage m)
	{
		string address = m.Address;
		if (address != "/ping")
			ScreenLog.Write("[peer] " + (role == PeerRole.Tv ? "tv" : "phone") + " got " + address + Arguments(m));
		switch (address)
		{
			case "/ping":
				Send("/ping");
				break;
			case "/connect":
				Send("/accept");
				break;
			case "/join":
				Send("/joined " + characterIndex);
				break;
			case "/ready":
			case "/rejoin":
				// the room is full: the match starts; the TV is ready a moment later
				Send("/start");
				tvReadyAt = Time.time + TvReadyDelay;
				break;
		}
	}

	// The message's values after the sender's address, as printed ("/event BackToMenu").
	private static string Arguments(OscMessage m)
	{
		string text = "";
		for (int i = 1; i < m.Values.Count; i++)
			text += " " + m.Values[i];
		return text.TrimEnd();
	}

	// Phone: a swing of the racket (side: the game's stroke side value, power 0..1).
	public void Swing(int side, float power)
	{
		Send("/swing " + side + " " + power.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	private void Send(string message)
	{
		if (osc == null)
			return;
		int space = message.IndexOf(' ');
		string line = space < 0 ? message + " " + Address : message.Substring(0, space) + " " + Address + message.Substring(space);
		osc.Send(Osc.StringToOscMessage(line));
	}

	private void Close()
	{
		if (osc != null)
			osc.Cancel();
		osc = null;
		if (service != null)
			OneTouchConnectInterface.Unpublish(service);
		service = null;
		if (current == this)
			current = null;
	}

	private void OnDestroy()
	{
		Close();
	}
}
