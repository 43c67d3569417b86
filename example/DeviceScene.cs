// The device scene, as the Unity scene holds it.
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class DeviceScene
	{
		internal static void Build(Host host)
		{
		}
	}
}
