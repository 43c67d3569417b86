using System;
using System.IO;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	public class ControlsScratchTmp
	{
		[Theory]
		[InlineData("swipe")]
		[InlineData("drag")]
		public void ExploreCtl(string control)
		{
			var log = new System.Text.StringBuilder();
			ScreenLog.Write = s => log.AppendLine(Time.time.ToString("F2") + " " + s);
			Host host = TestHost.Start("match", control);
			TennisGameMode mode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
			int hs = -1, os = -1; int st = -99;
			for (int f = 0; f < 60 * 40; f++)
			{
				var cur = mode.GetCurrentState();
				int id = cur == null ? -1 : cur.StateId;
				if (id != st) { st = id; log.AppendLine(Time.time.ToString("F2") + " STATE " + (cur == null ? "-" : cur.GetType().Name) + " server?" + mode.ball.isAttachedToHand); }
				if (id == 1 && mode.ball.isAttachedToHand && mode.player.ShotState == PlayerServeState.GrabingBall && mode.player.ChargeLevel > 0.6f)
				{
					log.AppendLine(Time.time.ToString("F2") + " SERVE SWIPE");
					host.Command(new[] { "swipe", "1024", "200", "1100", "900" });
				}
				else if (mode.player.IsBallFlipped && !mode.ball.isAttachedToHand && mode.player.IsBallInReach && !mode.player.IsShooting)
				{
					log.AppendLine(Time.time.ToString("F2") + " SWIPE reach=" + mode.player.IsBallInReach + " ball=" + mode.ball.transform.position + " me=" + mode.player.transform.position);
					host.Command(new[] { "swipe", "1024", "200", "1100", "900" });
				}
				host.Frame();
				if (mode.player.StrokeCount != hs) { hs = mode.player.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " HUMAN HIT ball=" + mode.ball.transform.position + " me=" + mode.player.transform.position + " tgt=" + mode.player.ShotData.targetPosition); }
				if (mode.opponent.StrokeCount != os) { os = mode.opponent.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " AI HIT ball=" + mode.ball.transform.position + " ai=" + mode.opponent.transform.position + " tgt=" + mode.opponent.ShotData.targetPosition); }
			}
			File.WriteAllText("/tmp/ctl/explore-" + control + ".txt", log.ToString());
		}
	}
}
