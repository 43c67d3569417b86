namespace App
{
	using UnityEngine;
	using System.Net.Sockets;
	
	internal class OscConnector
	{
		internal OscConnector()
		{
			return;
		}
	}
}
