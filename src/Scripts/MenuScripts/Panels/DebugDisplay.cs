using UnityEngine;

/// <summary>
/// One debug read-out of the debug panel; set up in the scene.
/// </summary>
internal class DebugDisplay : MonoBehaviour
{
}
