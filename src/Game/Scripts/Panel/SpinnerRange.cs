using UnityEngine;

/// <summary>
/// Settings widget that picks a value in a range (difficulty spinner); set up in the scene.
/// </summary>
class SpinnerRange : MonoBehaviour
{
}
