/*
 * Awake binds each widget to this group by its index and takes the first widget whose default
 * state is true as the focus. Clicks then reach ToggleSelection, which deselects the old focus
 * before selecting the new one.
 */
using UnityEngine;

/// <summary>
/// Group of widgets where exactly one widget has the focus at a time.
/// </summary>
class SingleSelectionGroup : ASelectionGroup
{
    protected int focusedIndex = -1;

    protected virtual void Awake()
    {
        if (widgets != null)
        {
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i]._group = this;
                widgets[i]._index = i;

                // Later defaults are ignored; with none set, the focus stays -1 until a click.
                if (widgets[i].defaultState == true && focusedIndex < 0)
                {
                    focusedIndex = i;
                }
            }
        }
    }

    internal override void ToggleSelection(int index)
    {
        _SetFocusByIndex(index);
    }

    internal void _SetFocusByIndex(int index)
    {
        // Clicking the focused widget selects it again without a deselect; an out-of-range index
        // deselects the old focus, which Select then ignores, leaving focusedIndex at -1.
        if (focusedIndex >= 0 && focusedIndex != index)
        {
            Deselect(focusedIndex);
        }
        Select(index);
    }

    protected override void Select(int index)
    {
        if (widgets != null && index >= 0 && index < widgets.Length)
        {
            focusedIndex = index;
            widgets[index].ApplySelected(false);
        }
    }

    protected override void Deselect(int index)
    {
        if (widgets != null && index >= 0 && index < widgets.Length)
        {
            widgets[index].ApplyDeselected(false);
            if (focusedIndex == index)
            {
                focusedIndex = -1;
            }
        }
    }

    internal int FocusedIndex
    {
        get { return focusedIndex; }
    }
}
