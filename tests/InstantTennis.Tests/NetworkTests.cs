// Networked play: the phone's no-Wi-Fi screen, the phone joining the TV (the peer stand-in), the TV side's messages to a
// joined phone and the phone used as a racket (jobs 35-37, 17). Links only on 127.0.0.1; every wait is bounded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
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
		/// <summary>
		/// Kept so Dispose can put the program's writer back for the next test.
		/// </summary>
		private readonly Action<string> _write = ScreenLog.Write;
		private Host _host;

		public NetworkTests()
		{
			// The other device answers on its own threads, so lines can arrive at any time; every
			// read and write of the list takes its lock.
			ScreenLog.Write = line => { lock (_lines) _lines.Add(line); };
		}

		public void Dispose()
		{
			ScreenLog.Write = _write;
			// A test may switch the network off, and the next test expects it reachable again.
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
			// A timeout does not fail here. The assert after each wait reports what never
			// happened.
			while (!done() && watch.Elapsed < TimeSpan.FromSeconds(5))
			{
				_host.Frame();
				// Gives the other device's threads time to answer between frames.
				Thread.Sleep(1);
			}
		}

		private bool Printed(string text)
		{
			lock (_lines)
				return _lines.Any(l => l.Contains(text));
		}

		// jobs 35 and 36: the no-Wi-Fi screen until the network returns, search, join with the TV's character, wait for
		// the players, then for the TV, then the pad
		[Fact]
		public void PhoneJoinsTheTvAndWaitsForItsStart()
		{
			_host = TestHost.Start("device");
			_host.Wait(1f);
			Assert.IsType<NoWifiState>(DeviceMode.GetCurrentState());
			_host.Command(new[] { "network", "on" });
			RunUntil(() => DeviceMode.GetCurrentState() is DevicePadState);

			Assert.IsType<DevicePadState>(DeviceMode.GetCurrentState());
			Assert.Equal(DeviceScene.TvCharacterIndex, DeviceMode.CharacterIndex);
			Assert.True(TestHost.Context.Network.IsConnected);
			CharacSelectPanel panel = (CharacSelectPanel)TestHost.Context.UIManager.GetPanel("CharacSelectPanel");
			Assert.Equal("Face_Bianca", panel.charHeadSprite.spriteName);
			string[] steps = { "NoWifiPanel shown", "tv got /connect", "tv got /join", "Waiting for other players.", "tv got /ready", "Waiting for TV.", "Play on the TV." };
			// Each step maps to the first line holding it, or -1 if it never printed. -1 is ruled
			// out first because it would sort ahead of every real index.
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
			// Both are needed: the player's slot filled and the phone's /accept seen.
			RunUntil(() => TestHost.Context.PlayerContext.GetSlot(human.playerIndex) != null && Printed("phone got /accept"));
			return human;
		}

		// job 37: the TV hosting the room's match tells the phone in its slot what to do: select at the countdown and at
		// each service, the ready check when the result is ready, BackToMenu when the TV goes back
		[Fact]
		public void MultiplayerStatesSendTheirMessagesToTheJoinedPhone()
		{
			JoinedNetworkMatch();
			TennisMultiGameMode mode = TestHost.Context.GameManager.GetCurrentGameMode<TennisMultiGameMode>();
			RunUntil(() => mode.GetCurrentState() is MultiCountdownState && Printed("phone got /select"));
			Assert.True(Printed("phone got /select"));
			// Cleared so the next wait needs a fresh /select from the service, not the
			// countdown's.
			lock (_lines) _lines.Clear();
			RunUntil(() => mode.GetCurrentState() is MultiServiceState && Printed("phone got /select"));
			Assert.True(Printed("phone got /select"));

			// the phone does not return the AI's serve; then the AI takes the match
			RunUntil(() => mode.GetCurrentState() is TennisDisplayScoreState);
			// AddPoint is not public, so it is reached by reflection. Eight calls with false give
			// the match to the AI.
			MethodInfo addPoint = typeof(TennisGameMode).GetMethod("AddPoint", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
			for (int i = 0; i < 8; i++)
				addPoint.Invoke(mode, new object[] { false });
			RunUntil(() => Printed("[panel] MultiResultPanel shown"));
			Assert.IsType<MultiResultState>(mode.GetCurrentState());
			Assert.True(Printed("phone got /readycheck"));
			Assert.False(Printed("phone got /event"));

			_host.Command(new[] { "click", "BackButton" });
			// Also waits for a non-empty mode name, so the assert below does not read it during
			// the switch.
			RunUntil(() => Printed("phone got /event BackToMenu") && TestHost.Context.GameManager.GetCurrentGameModeName() != "");
			Assert.True(Printed("phone got /event BackToMenu"));
			Assert.Equal("InstantTennisMenuGameMode", TestHost.Context.GameManager.GetCurrentGameModeName());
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
			// Only the human's actions count, since other players also raise Action.
			TestHost.Context.Events.RegisterListener("Action", p => { if (p.Sender == (object)human) actions.Add(p); });
			_host.Wait(0.5f);

			_host.Command(new[] { "swing", "backhand", "0.8" });
			// Out of the slot, nothing arrives, so this wait runs its full length before the empty
			// check.
			RunUntil(() => actions.Count > 0);

			if (inSlot)
			{
				Assert.Equal(ActionType.Backhand, (ActionType)actions.Single().Data);
				// Compared to three decimal places.
				Assert.Equal(0.8f, human.GetComponent<NetworkController>().GetPowerRatio(), 3);
			}
			else
				Assert.Empty(actions);
		}
	}
}
