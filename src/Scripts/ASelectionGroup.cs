using UnityEngine;

/// <summary>
/// Base of the widget groups (single or multi selection): owns the widgets and receives their clicks.
/// </summary>
abstract class ASelectionGroup : MonoBehaviour
{
    public SelectableWidget[] widgets;

    internal abstract void ToggleSelection(int index);

    protected abstract void Select(int index);

    protected abstract void Deselect(int index);
}
