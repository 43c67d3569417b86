// The match scene, as the Unity scene holds it.
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class MatchScene
	{
		internal static readonly string[] Controls = { "swipe", "drag", "motion", "accelero", "network" };

		internal static void Build(Host host, string control)
		{
		}

		// The control a match game mode stands for (by its name), or null for the one chosen at the start.
		internal static string ControlOf(string gameModeName)
		{
			return null;
		}

	}
}
