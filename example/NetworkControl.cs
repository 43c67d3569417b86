// The phone as racket: the other device of a networked match, and the human player's NetworkController.
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class NetworkControl
	{
		internal static void Add(SceneBuilder builder, GameObject humanPlayer)
		{
		}
	}
}
