using System;
using System.IO;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace InstantTennis.Tests
{
	public class MatchScratchTmp
	{
		private readonly ITestOutputHelper _out;
		public MatchScratchTmp(ITestOutputHelper o) { _out = o; }

		[Fact]
		public void Explore()
		{
			var log = new System.Text.StringBuilder();
			ScreenLog.Write = s => log.AppendLine(Time.time.ToString("F2") + " " + s);
			Host host = TestHost.Start("match", "swipe");
			TennisGameMode mode = TestContext.Mode;
			int hs = -1, os = -1;
			for (int f = 0; f < 60 * 40; f++)
			{
				if (Time.time > 7.3f && mode.player.IsBallFlipped && !mode.ball.isAttachedToHand && mode.player.IsBallInReach && !mode.player.IsShooting)
				{
					log.AppendLine(Time.time.ToString("F2") + " SWIPE reach=" + mode.player.IsBallInReach + " ball=" + mode.ball.transform.position + " me=" + mode.player.transform.position);
					host.Command(new[] { "swipe", "1024", "200", "1100", "900" });
				}
				host.Frame();
				if (mode.player.StrokeCount != hs) { hs = mode.player.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " HUMAN HIT ball=" + mode.ball.transform.position + " me=" + mode.player.transform.position + " tgt=" + mode.player.ShotData.targetPosition); }
				if (mode.opponent.StrokeCount != os) { os = mode.opponent.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " AI HIT ball=" + mode.ball.transform.position + " ai=" + mode.opponent.transform.position + " tgt=" + mode.opponent.ShotData.targetPosition); }
			}
			File.WriteAllText("/tmp/scratch/explore.txt", log.ToString());
		}
	}
	internal static class TestContext
	{
		internal static TennisGameMode Mode { get { return ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>(); } }
	}
}
