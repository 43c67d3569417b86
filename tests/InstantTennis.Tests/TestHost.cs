// A fresh player for each test: the engine's objects and clock, the game's services and a new data folder.
using System;
using System.IO;
using System.Reflection;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstantTennis.Tests
{
	/// <summary>
	/// Tests share static state: the log writer, the service container and the engine's settings.
	/// The assembly attribute above therefore runs them one at a time.
	/// </summary>
	internal static class TestHost
	{
		// A new player with the scene loaded, as `dotnet run --project example -- SCENE CONTROL` starts it.
		internal static Host Start(string scene, string control = "swipe", string dataFolder = null, string link = null)
		{
			FieldInfo container = typeof(ServiceLocator<GameContext>).GetField("serviceContainer", BindingFlags.Static | BindingFlags.NonPublic);
			// The old context is read before the container is cleared, since after that it can no
			// longer be reached.
			CloseNetwork(container.GetValue(null) as GameContext);
			PlayerLoop.Reset();
			// An exception thrown during a frame fails the test instead of being swallowed.
			PlayerLoop.RethrowExceptions = true;
			// Cleared so the new host builds its own context.
			container.SetValue(null, null);
			Host host = new Host(dataFolder ?? NewDataFolder(), link);
			host.Load(scene, control);
			// One frame, so the scene has started before the test acts.
			host.Frame();
			return host;
		}

		// The last player's network service is destroyed, as when the program quits: it closes its links and stops
		// hearing the services found, so the next player binds the same ports.
		private static void CloseNetwork(GameContext last)
		{
			NetworkManager network = last == null ? null : (NetworkManager)typeof(GameContext).GetField("network", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(last);
			if (network != null)
				UnityEngine.Object.DestroyImmediate(network);
		}

		internal static string NewDataFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "instanttennis-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		internal static GameContext Context
		{
			get { return ServiceLocator<GameContext>.ServiceContainer; }
		}
	}
}
