using UnityEngine;

/// <summary>
/// A two-state widget that belongs to a selection group: a click toggles it through its group.
/// </summary>
internal class SelectableWidget : ATwoStateWidget
{
    internal ASelectionGroup _group;
    internal int _index;

    protected override void OnClick()
    {
        if (_group != null)
        {
            _group.ToggleSelection(_index);
        }
        base.OnClick();
    }
}
