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

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
