// The store's part of the menu scene: its packages and panel.
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class StoreSetup
	{
		internal static void Add(SceneBuilder builder)
		{
		}
	}
}
