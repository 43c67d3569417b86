// Stand-in for UnityEngine: Debug (the game's log) and the screen log, where the stand-ins print one line per visible change.
using System;

namespace UnityEngine
{
	// The screen: every stand-in prints its visible or audible changes here ("[label] ScorePanel/speed: 120").
	// The host may redirect it (tests collect the lines).
	internal static class ScreenLog
	{
		public static Action<string> Write = Console.WriteLine;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			ScreenLog.Write(message?.ToString() ?? "Null");
		}
	}
}
