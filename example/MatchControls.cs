// The human player's controller in a match scene, chosen by CONTROL (Player picks the one it finds).
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class MatchControls
	{
		// Adds the controller component of control (and what it needs in the scene) to the human player's object.
		internal static void Add(SceneBuilder builder, GameObject humanPlayer, string control)
		{
		}
	}
}
