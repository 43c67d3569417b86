// The host: plays the part of the Unity player. It builds the scene named on the command line, runs the frames at
// 1/60 s of game time and reads the player's input from standard input, one command a line (README).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class Program
	{
		internal const float FrameStep = 1f / 60f;

		private static int Main(string[] args)
		{
			string scene = "menu";
			string control = "swipe";
			string data = null;
			string link = null;
			int seed = 1;
			int positional = 0;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else if (args[i] == "--link" && i + 1 < args.Length)
					link = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
				else if (positional++ == 0)
					scene = args[i];
				else
					control = args[i];
			}
			if (data == null)
				data = Path.Combine(Path.GetTempPath(), "instanttennis-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);

			// The same input gives the same match: the game's random draws start from the seed.
			UnityEngine.Random.InitState(seed);
			Host host;
			try
			{
				host = new Host(data, link);
				host.Load(scene, control);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: SCENE [CONTROL] [--data DIR] [--seed N] [--link URL]   SCENE: menu | match | device   CONTROL: swipe | drag | motion | accelero | network");
				return 2;
			}
			host.Frame();

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line == "quit")
					break;
				try
				{
					host.Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					Console.WriteLine("? " + line + " (" + e.Message + ")");
				}
			}
			host.Quit();
			return 0;
		}

		internal static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
