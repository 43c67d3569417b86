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
		[Fact]
		public void Script()
		{
			string[] args = File.ReadAllLines("/tmp/ctl/script.txt");
			var log = new System.Text.StringBuilder();
			TennisGameMode mode = null;
			int hs = 0, os = 0; int st = -99; bool reach = false;
			Action check = () =>
			{
				var cur = mode.GetCurrentState();
				int id = cur == null ? -1 : cur.StateId;
				if (id != st) { st = id; log.AppendLine(Time.time.ToString("F2") + " STATE " + (cur == null ? "-" : cur.GetType().Name)); }
				if (mode.player.IsBallInReach != reach) { reach = !reach; log.AppendLine(Time.time.ToString("F2") + " REACH " + reach + " ball=" + mode.ball.transform.position); }
				if (mode.player.StrokeCount != hs) { hs = mode.player.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " HUMAN HIT ball=" + mode.ball.transform.position + " me=" + mode.player.transform.position + " tgt=" + mode.player.ShotData.targetPosition); }
				if (mode.opponent.StrokeCount != os) { os = mode.opponent.StrokeCount; log.AppendLine(Time.time.ToString("F2") + " AI HIT ball=" + mode.ball.transform.position + " ai=" + mode.opponent.transform.position + " tgt=" + mode.opponent.ShotData.targetPosition); }
			};
			ScreenLog.Write = s => { if (!s.Contains("[sound]")) log.AppendLine(Time.time.ToString("F2") + " " + s); if (mode != null) check(); };
			Host host = TestHost.Start("match", args[0]);
			mode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
			hs = mode.player.StrokeCount; os = mode.opponent.StrokeCount;
			for (int i = 1; i < args.Length; i++)
			{
				string[] w = args[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				log.AppendLine(Time.time.ToString("F2") + " > " + args[i]);
				if (w[0] == "wait")
					for (float t = 0f; t < float.Parse(w[1]) - 1e-4f; t += 1f / 60f) { host.Frame(); check(); }
				else { host.Command(w); check(); }
			}
			File.WriteAllText("/tmp/ctl/script-out.txt", log.ToString());
		}
	}
}
