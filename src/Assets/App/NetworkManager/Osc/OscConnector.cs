namespace App
{
	using UnityEngine;
	using System.Net.Sockets;
	
	internal class OscConnector
	{
		internal OscConnector()
		{
		}

		// Opens (or reopens) a link: an empty remote IP and port 0 only listen on localPort.
		internal Osc Open(Osc osc, string remoteIp, int remotePort, int localPort)
		{
			if (osc == null)
				osc = new Osc();
			// Cancel first, so a reopened instance ends its previous link before the new I/O is
			// attached.
			osc.Cancel();
			UDPPacketIO io = new UDPPacketIO();
			io.init(remoteIp, remotePort, localPort);
			osc.init(io);
			return osc;
		}

		// Closes the link; the same instance stays usable (handlers can still be set, it can be reopened).
		internal Osc Close(Osc osc)
		{
			// Null gives a fresh unopened instance, so callers can assign the result back.
			if (osc == null)
				osc = new Osc();
			osc.Cancel();
			return osc;
		}
	}
}
