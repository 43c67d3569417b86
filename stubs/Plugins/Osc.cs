// Stand-in for the Osc library (Osc, UDPPacketIO, OscMessageHandler): a small real OSC link over UDP. Every packet goes
// to and from the loopback address 127.0.0.1 only, whatever address the game names: another device is played in this
// machine, where a device's address only selects its port offset (RouteDevice). OscMessage is the library's message class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public delegate void OscMessageHandler(OscMessage oscM);

public class UDPPacketIO
{
	private static readonly Dictionary<string, int> portOffsets = new Dictionary<string, int>();

	private UdpClient socket;
	private IPEndPoint remote;

	// Host or peer: the ports of the device named by this address are shifted by offset (each device its own ports).
	internal static void RouteDevice(string ip, int offset)
	{
		lock (portOffsets)
			portOffsets[ip] = offset;
	}

	// Opens the link: receives on localPort (0: none), sends to remotePort (0: none) on 127.0.0.1.
	public void init(string remoteIp, int remotePort, int localPort)
	{
		int offset = 0;
		lock (portOffsets)
			portOffsets.TryGetValue(remoteIp ?? "", out offset);
		socket = localPort > 0 ? new UdpClient(new IPEndPoint(IPAddress.Loopback, localPort)) : new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
		remote = remotePort > 0 ? new IPEndPoint(IPAddress.Loopback, remotePort + offset) : null;
	}

	internal void SendPacket(byte[] packet)
	{
		if (socket != null && remote != null)
			socket.Send(packet, packet.Length, remote);
	}

	// Blocks until a packet comes; null once closed.
	internal byte[] ReceivePacket()
	{
		try
		{
			// The socket itself, taken once: closing the link ends its Receive with an exception, never a null.
			UdpClient link = socket;
			Socket open = link != null ? link.Client : null;
			if (open == null)
				return null;
			byte[] buffer = new byte[65536];
			EndPoint from = new IPEndPoint(IPAddress.Any, 0);
			int length = open.ReceiveFrom(buffer, ref from);
			Array.Resize(ref buffer, length);
			return buffer;
		}
		catch (SocketException)
		{
			return null;
		}
		catch (ObjectDisposedException)
		{
			return null;
		}
	}

	internal void Close()
	{
		if (socket != null)
			socket.Close();
		socket = null;
	}
}

public class Osc
{
	private const float KeepAliveInterval = 3f;
	private const float Timeout = 10f;

	private readonly Dictionary<string, OscMessageHandler> handlers = new Dictionary<string, OscMessageHandler>();
	private UDPPacketIO io;
	private volatile bool heard;
	private float lastHeard;
	private float lastKeepAlive;

	public void init(UDPPacketIO oscPacketIO)
	{
		Cancel();
		io = oscPacketIO;
		lastHeard = lastKeepAlive = Time.time;
		UDPPacketIO reading = io;
		Thread reader = new Thread(() => Read(reading));
		reader.IsBackground = true;
		reader.Start();
	}

	public void Cancel()
	{
		if (io != null)
			io.Close();
		io = null;
	}

	public void Send(OscMessage message)
	{
		if (io != null)
			io.SendPacket(Pack(message));
	}

	public void SetAddressHandler(string key, OscMessageHandler ah)
	{
		lock (handlers)
			handlers[key] = ah;
	}

	// "/address 1 2.5 text" -> address "/address", values 1 (int), 2.5 (float), "text".
	public static OscMessage StringToOscMessage(string message)
	{
		OscMessage m = new OscMessage();
		string[] parts = message.Split(' ');
		m.Address = parts[0];
		for (int i = 1; i < parts.Length; i++)
		{
			int n;
			float f;
			if (int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				m.Values.Add(n);
			else if (float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				m.Values.Add(f);
			else
				m.Values.Add(parts[i]);
		}
		return m;
	}

	// True every few seconds of an open link: time to send a ping.
	public bool IsKeepAliveDue()
	{
		return io != null && Time.time - lastKeepAlive >= KeepAliveInterval;
	}

	public void ResetKeepAlive()
	{
		lastKeepAlive = Time.time;
	}

	// True when an open link has heard nothing for ten seconds.
	public bool IsTimedOut()
	{
		if (heard)
		{
			heard = false;
			lastHeard = Time.time;
		}
		return io != null && Time.time - lastHeard > Timeout;
	}

	// The link is known alive (a message about it came another way).
	public void MarkAlive()
	{
		heard = true;
	}

	private void Read(UDPPacketIO reading)
	{
		byte[] packet;
		while ((packet = reading.ReceivePacket()) != null)
		{
			OscMessage m = Unpack(packet);
			if (m == null)
				continue;
			heard = true;
			OscMessageHandler handler;
			lock (handlers)
				handlers.TryGetValue(m.Address, out handler);
			if (handler != null)
				handler(m);
		}
	}

	// OSC 1.0: padded address, padded type tags (",ifs"), big-endian int32/float32 and padded strings.
	private static byte[] Pack(OscMessage m)
	{
		List<byte> data = new List<byte>();
		StringBuilder tags = new StringBuilder(",");
		List<byte> args = new List<byte>();
		foreach (object v in m.Values)
		{
			if (v is int)
			{
				tags.Append('i');
				args.AddRange(BigEndian(BitConverter.GetBytes((int)v)));
			}
			else if (v is float)
			{
				tags.Append('f');
				args.AddRange(BigEndian(BitConverter.GetBytes((float)v)));
			}
			else
			{
				tags.Append('s');
				AddString(args, Convert.ToString(v, CultureInfo.InvariantCulture));
			}
		}
		AddString(data, m.Address);
		AddString(data, tags.ToString());
		data.AddRange(args);
		return data.ToArray();
	}

	private static OscMessage Unpack(byte[] packet)
	{
		try
		{
			int index = 0;
			OscMessage m = new OscMessage();
			m.Address = ReadString(packet, ref index);
			string tags = ReadString(packet, ref index);
			for (int i = 1; i < tags.Length; i++)
			{
				if (tags[i] == 's')
				{
					m.Values.Add(ReadString(packet, ref index));
					continue;
				}
				byte[] word = BigEndian(new[] { packet[index], packet[index + 1], packet[index + 2], packet[index + 3] });
				index += 4;
				if (tags[i] == 'i')
					m.Values.Add(BitConverter.ToInt32(word, 0));
				else if (tags[i] == 'f')
					m.Values.Add(BitConverter.ToSingle(word, 0));
			}
			return m;
		}
		catch (IndexOutOfRangeException)
		{
			return null;
		}
	}

	private static byte[] BigEndian(byte[] bytes)
	{
		if (BitConverter.IsLittleEndian)
			Array.Reverse(bytes);
		return bytes;
	}

	private static void AddString(List<byte> data, string s)
	{
		data.AddRange(Encoding.UTF8.GetBytes(s));
		int pad = 4 - data.Count % 4;
		for (int i = 0; i < pad; i++)
			data.Add(0);
	}

	private static string ReadString(byte[] packet, ref int index)
	{
		int end = Array.IndexOf(packet, (byte)0, index);
		if (end < 0)
			throw new IndexOutOfRangeException();
		string s = Encoding.UTF8.GetString(packet, index, end - index);
		index = (end / 4 + 1) * 4;
		return s;
	}
}
