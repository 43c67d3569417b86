// The device scene, as the Unity scene holds it: the phone's game mode and its states (no Wi-Fi, search the TV's room,
// wait for the players, wait for the TV, the pad), the phone's panels, and the TV (the peer stand-in) on the link.
using System.Collections.Generic;
using App;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class DeviceScene
	{
		// The character the TV gives to the joining phone.
		internal const int TvCharacterIndex = 1;

		internal static void Build(Host host)
		{
			// The phone starts with its Wi-Fi off: the `network on` command brings it back.
			Application.internetReachability = NetworkReachability.NotReachable;
			// The phone's character selection reads the same character database as the menus, so
			// it is set before any state is built.
			MenuScene.SetDatabase(ServiceLocator<GameContext>.ServiceContainer.PlayerContext);

			SceneBuilder b = new SceneBuilder();
			GameObject mode = b.Root("MenuDeviceGameMode", typeof(MenuDeviceGameMode));
			// Each state is a child named after its type; the panel names it shows have to match
			// the panel roots built below.
			NoWifiState noWifi = State<NoWifiState>(mode, "NoWifiPanel");
			DeviceSearchRoomState search = State<DeviceSearchRoomState>(mode, "DeviceSearchPanel");
			WaitingForPlayersState players = State<WaitingForPlayersState>(mode, "CharacSelectPanel", "DeviceWaitPanel");
			State<WaitingForTvState>(mode, "DeviceWaitPanel");
			State<DevicePadState>(mode, "DeviceWaitPanel");
			// Only no Wi-Fi → search → players is chained here; the TV-wait and pad states get no
			// OutState.
			noWifi.OutState = search;
			search.OutState = players;
			mode.GetComponent<MenuDeviceGameMode>().firstState = noWifi;

			List<GameObject> panels = new List<GameObject>
			{
				b.Root("NoWifiPanel", typeof(BKMenuPanel)),
				b.Root("DeviceSearchPanel", typeof(BKMenuPanel)),
				b.Root("CharacSelectPanel", typeof(CharacSelectPanel)),
				b.Root("DeviceWaitPanel", typeof(DeviceInstructionPanel)),
			};
			foreach (GameObject panel in panels)
				panel.GetComponent<BKPanel>().transitionType = PanelTransitionType.Instant;
			// Index 3 is DeviceWaitPanel only while the list keeps this order.
			DeviceInstructionPanel wait = panels[3].GetComponent<DeviceInstructionPanel>();
			wait.instructionLabel = SceneBuilder.Child<UILabel>(panels[3], "instructionLabel");

			// The TV peer uses the game's own listening port, so the phone's search finds it on
			// the link.
			Peer tv = b.Root("Peer", typeof(Peer)).GetComponent<Peer>();
			tv.role = PeerRole.Tv;
			tv.characterIndex = TvCharacterIndex;
			tv.port = ServiceLocator<GameContext>.ServiceContainer.Network.listeningPort;

			b.Finish();
			// hidden until a state shows them
			foreach (GameObject panel in panels)
				panel.SetActive(false);
		}

		private static T State<T>(GameObject mode, params string[] panelsToShow) where T : AGameState
		{
			T state = SceneBuilder.Child<T>(mode, typeof(T).Name);
			state.panelsToShow = panelsToShow;
			return state;
		}
	}
}
