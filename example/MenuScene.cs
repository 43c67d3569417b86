// The menu scene, as the Unity scene holds it.
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class MenuScene
	{
		internal static void Build(Host host)
		{
		}
	}
}
