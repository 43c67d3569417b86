// The phone as racket: the human player's NetworkController, the game as the TV (its server open, as the TV's room left
// it) and the phone, played by the peer stand-in: it joins the server and takes the human player's room slot; the
// `swing forehand|backhand POWER` command makes it swing.
using System;
using App;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class NetworkControl
	{
		internal static void Add(SceneBuilder builder, GameObject humanPlayer)
		{
			humanPlayer.AddComponent<NetworkController>();
			Player player = humanPlayer.GetComponent<Player>();

			GameContext context = ServiceLocator<GameContext>.ServiceContainer;
			NetworkManager network = context.Network;
			if (!network.IsServer)
				network.StartServer();
			// the phone that connects takes the human player's slot of the room
			network.ClientConnected = clientId => context.PlayerContext.Slots.SetSlot(player.playerIndex, new RoomSlot(clientId, "Phone"));

			Peer phone = builder.Root("Peer", typeof(Peer)).GetComponent<Peer>();
			phone.role = PeerRole.Phone;
			phone.port = network.listeningPort;
			// another device: it outlives the TV's scene (and hears the TV's last messages, e.g. /event BackToMenu)
			UnityEngine.Object.DontDestroyOnLoad(phone.gameObject);
			Host.Swing = (side, power) => phone.Swing((int)Enum.Parse<ActionType>(side, true), power);
		}
	}
}
