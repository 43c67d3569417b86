using UnityEngine;

// Content that a bought or restored Package unlocks.
public abstract class AUnlockable : MonoBehaviour
{
    /// <summary>
    /// Applies the unlock; called for bought and restored packages alike.
    /// </summary>
    internal abstract void Unlock(int count);
}
