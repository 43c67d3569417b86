// Networked play: the phone's no-Wi-Fi screen, the phone joining the TV (the peer stand-in), the TV side's messages to a
// joined phone and the phone used as a racket (jobs 35-37, 17). Links only on 127.0.0.1; every wait is bounded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	public class NetworkTests : IDisposable
	{
		private readonly List<string> _lines = new List<string>();
		private readonly Action<string> _write = ScreenLog.Write;
		private Host _host;

		public NetworkTests()
		{
			ScreenLog.Write = line => { lock (_lines) _lines.Add(line); };
		}

		public void Dispose()
		{
			ScreenLog.Write = _write;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		private MenuDeviceGameMode DeviceMode
		{
			get { return GameObject.Find("MenuDeviceGameMode").GetComponent<MenuDeviceGameMode>(); }
		}

		// Frames until done (the other device answers on its own threads), at most a few seconds of real time.
		private void RunUntil(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.Elapsed < TimeSpan.FromSeconds(5))
			{
				_host.Frame();
				Thread.Sleep(1);
			}
		}

		private bool Printed(string text)
		{
			lock (_lines)
				return _lines.Any(l => l.Contains(text));
		}

		// job 35
		[Fact]
		public void NoWifiScreenLeavesWhenTheNetworkReturns()
		{
			_host = TestHost.Start("device");
			_host.Wait(1f);
			Assert.IsType<NoWifiState>(DeviceMode.GetCurrentState());
			Assert.True(Printed("[panel] NoWifiPanel shown"));

			_host.Command(new[] { "network", "on" });
			RunUntil(() => DeviceMode.GetCurrentState() is DeviceSearchRoomState);

			Assert.IsType<DeviceSearchRoomState>(DeviceMode.GetCurrentState());
		}

		// job 36: search, join with the TV's character, wait for the players, then for the TV, then the pad
		[Fact]
		public void PhoneJoinsTheTvAndWaitsForItsStart()
		{
			_host = TestHost.Start("device");
			_host.Command(new[] { "network", "on" });
			RunUntil(() => DeviceMode.GetCurrentState() is DevicePadState);

			Assert.IsType<DevicePadState>(DeviceMode.GetCurrentState());
			Assert.Equal(DeviceScene.TvCharacterIndex, DeviceMode.CharacterIndex);
			Assert.True(TestHost.Context.Network.IsConnected);
			CharacSelectPanel panel = (CharacSelectPanel)TestHost.Context.UIManager.GetPanel("CharacSelectPanel");
			Assert.Equal("face_lob", panel.charHeadSprite.spriteName);
			string[] steps = { "tv got /connect", "tv got /join", "Waiting for other players.", "tv got /ready", "Waiting for TV.", "Play on the TV." };
			List<int> order = steps.Select(s => _lines.FindIndex(l => l.Contains(s))).ToList();
			Assert.DoesNotContain(-1, order);
			Assert.Equal(order.OrderBy(i => i), order);
		}

		// reachability lost while searching: back to the no-Wi-Fi screen
		[Fact]
		public void LosingTheNetworkWhileSearchingShowsNoWifiAgain()
		{
			_host = TestHost.Start("device");
			_host.Command(new[] { "network", "on" });
			// joined, still in the search screen's first second
			RunUntil(() => DeviceMode.CharacterIndex == DeviceScene.TvCharacterIndex);
			Assert.IsType<DeviceSearchRoomState>(DeviceMode.GetCurrentState());
			_host.Command(new[] { "network", "off" });
			RunUntil(() => DeviceMode.GetCurrentState() is NoWifiState);

			Assert.IsType<NoWifiState>(DeviceMode.GetCurrentState());
		}

		private Player JoinedNetworkMatch()
		{
			_host = TestHost.Start("match", "network");
			Player human = UnityEngine.Object.FindObjectOfType<NetworkController>().GetComponent<Player>();
			RunUntil(() => TestHost.Context.PlayerContext.GetSlot(human.playerIndex) != null && Printed("phone got /accept"));
			return human;
		}

		// job 37: the TV's server tells the phone in a room slot what to do (countdown/service select, ready check, events)
		[Fact]
		public void TvServerSendsItsMessagesToTheJoinedPhone()
		{
			Player human = JoinedNetworkMatch();
			int client = TestHost.Context.PlayerContext.GetSlot(human.playerIndex).Index;
			Assert.Contains(client, TestHost.Context.Network.ClientIps.Keys);

			OscDispatcher dispatcher = TestHost.Context.Network.Dispatcher;
			foreach (RoomSlot slot in TestHost.Context.PlayerContext.Slots)
			{
				dispatcher.SelectDeviceByID(slot.Index);
				dispatcher.SetReady(slot.Index);
				dispatcher.SendEvent(BKEventType.BackToMenu.ToString(), string.Empty, slot.Index);
			}
			RunUntil(() => Printed("phone got /event"));

			Assert.True(Printed("phone got /select"));
			Assert.True(Printed("phone got /readycheck"));
			Assert.True(Printed("phone got /event"));
		}

		// job 17, and a phone outside the player's slot does not hit
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PhoneSwingBecomesTheHumanPlayersStroke(bool inSlot)
		{
			Player human = JoinedNetworkMatch();
			if (!inSlot)
				TestHost.Context.PlayerContext.Slots.SetSlot(human.playerIndex, null);
			List<BKEventParameter> actions = new List<BKEventParameter>();
			TestHost.Context.Events.RegisterListener("Action", p => { if (p.Sender == (object)human) actions.Add(p); });
			_host.Wait(0.5f);

			_host.Command(new[] { "swing", "backhand", "0.8" });
			RunUntil(() => actions.Count > 0);

			if (inSlot)
			{
				Assert.Same(human, actions.Single().Sender);
				Assert.Equal(ActionType.Backhand, (ActionType)actions.Single().Data);
				Assert.Equal(0.8f, human.GetComponent<NetworkController>().GetPowerRatio(), 3);
			}
			else
				Assert.Empty(actions);
		}
	}
}
