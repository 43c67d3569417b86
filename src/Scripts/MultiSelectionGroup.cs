/*
 * Keeps a list of selected widget indices for a group that allows several selections. Awake links
 * each widget to the group with its index and seeds the list from widgets whose defaultState is
 * true. ToggleSelection then adds an index, or removes one only while more than
 * minimumSelectionCount are selected. Select and Deselect update the list and tell the widget to
 * show its new state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class handles groups of widgets, which behaviour can be :
/// - MultiSelect (with minimumSelectionCount) : several widgets can be selected. minimumSelectionCount can lead to 
/// unchangeable selection.
/// </summary>
class MultiSelectionGroup : ASelectionGroup
{
    #region Public
    public int minimumSelectionCount;
    #endregion
    
    #region Internal Fields
    protected List<int> selectedIndices = new List<int>();
    #endregion

    #region Mono
    protected virtual void Awake()
    {
        if (widgets != null)
        {
            // Setup widgets before you choose the default value for this script
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i]._group = this;
                widgets[i]._index = i;

                if (widgets[i].defaultState == true)
                {
                    selectedIndices.Add(i);
                }
            }
        }
    }
    #endregion

    #region BKEvent
    internal override void ToggleSelection(int index)
    {
        if (!selectedIndices.Contains(index)) 
        {
            Select (index);
        } 
        else if (selectedIndices.Count > minimumSelectionCount)
        {
            Deselect (index);
        }
    }
    #endregion

    #region API
    protected override void Select(int index)
    {
        if (widgets != null) 
        {
            // ToggleSelection calls Select only for indices not yet in the list, which keeps the
            // list free of duplicates.
            if (widgets.Length > index)
            {
                selectedIndices.Add(index);
                
                widgets[index].ApplySelected(false);
            }
        }
    }

    protected override void Deselect(int index)
    {
        if (widgets != null)
        {
            if (selectedIndices.Contains(index))
            {
                selectedIndices.Remove(index);
                
                widgets[index].ApplyDeselected(false);
            }
        }
    }
    #endregion
    
    #region Accessors
    internal List<int> SelectedIndices
    {
        get
        {
            // Returns the live list rather than a copy, so a caller that changes it changes the
            // group's selection.
            return selectedIndices;
        }
    }

    internal List<SelectableWidget> SelectedWidgets
    {
        get{
            // Widgets come out in list order: defaults first, then later selections in the order
            // they were made.
            List<SelectableWidget> tmpList = new List<SelectableWidget>();
            foreach(int ii in selectedIndices) {
                tmpList.Add(widgets[ii]);
            }
            return tmpList;
        }
    }
    #endregion
}
