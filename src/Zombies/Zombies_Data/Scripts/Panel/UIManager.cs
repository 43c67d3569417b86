/*
 * Keeps the registered panels under one root object, created on first use with a Camera and kept
 * across scene loads, which also parents the HUD floating texts. Registering drops destroyed
 * entries and any earlier panel of the same object name, so name lookups find the newest one. The
 * first registration subscribes to panel shown and hidden events, which are only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using App;

internal enum UIManagerState
{
    Idle,
    Transitioning
}

/**
 * Keeps every BKPanel under one persistent UI root, finds them by name and shows them.
 **/
internal class UIManager
{
    /// <summary>
    /// Can still hold panels that were destroyed after registering; every reader skips entries
    /// whose bool check fails.
    /// </summary>
    private readonly List<BKPanel> _panels = new List<BKPanel>();
    private GameObject _root;
    private bool _listening;
    private BKPanel _popup;
    private BKLoadingScreen _loadingScreen;

    internal MainCanvasManager mainCanvasManager = new MainCanvasManager();
    internal WorldCanvas WorldCanvas = new WorldCanvas();

    internal GameObject Root
    {
        get
        {
            // Rebuilt whenever the root is missing or destroyed, and the floating-text parent is
            // pointed at the new root each time.
            if (!_root)
            {
                _root = new GameObject("UIRoot");
                _root.AddComponent<Camera>();
                Object.DontDestroyOnLoad(_root);
                mainCanvasManager.uiFloatingTextManager.parent = _root.transform;
            }
            return _root;
        }
    }

    internal Camera uiCamera
    {
        get { return Root.GetComponent<Camera>(); }
    }

    internal UIManagerState State
    {
        get
        {
            // Transitioning as soon as one live panel is mid-transition; with no panels the state
            // is Idle.
            foreach (BKPanel panel in _panels)
            {
                if (panel && panel.IsTransitioning)
                    return UIManagerState.Transitioning;
            }
            return UIManagerState.Idle;
        }
    }

    internal void RegisterPanel(BKPanel panel)
    {
        // The flag keeps the two listeners from being added again on later registrations.
        if (!_listening)
        {
            _listening = true;
            EventBus events = ServiceLocator<GameContext>.ServiceContainer.Events;
            events.RegisterListener(BKEventType.PanelShown, OnPanelShown);
            events.RegisterListener(BKEventType.PanelHiden, OnPanelHidden);
        }

        // Re-registering replaces by name: a second panel named ScorePanel removes the first from
        // the list, without destroying it, and the new one is appended last.
        _panels.RemoveAll(p => !p || p.gameObject.name == panel.gameObject.name);
        _panels.Add(panel);
        // the panel's former top ancestor is destroyed by the panel right after registering
        panel.transform.parent = Root.transform;
    }

    internal BKPanel GetPanel(string name)
    {
        foreach (BKPanel panel in _panels)
        {
            if (panel && panel.gameObject.name == name)
                return panel;
        }
        return null;
    }

    internal BKPanel ShowPanel(string name)
    {
        BKPanel panel = GetPanel(name);
        if (panel != null)
            panel.Show();
        return panel;
    }

    /** All registered panels of type T, shown or not; panels of exactly T come before subclasses. */
    internal List<T> GetPanels<T>() where T : BKPanel
    {
        List<T> exact = new List<T>();
        List<T> derived = new List<T>();
        foreach (BKPanel panel in _panels)
        {
            T typed = panel as T;
            if (typed)
                (panel.GetType() == typeof(T) ? exact : derived).Add(typed);
        }
        exact.AddRange(derived);
        return exact;
    }

    internal void OpenPopup(BKPanel popup)
    {
        // A previous popup is not hidden here, so ClosePopup reaches only the last one opened.
        _popup = popup;
        popup.Show();
    }

    internal void ClosePopup()
    {
        if (_popup)
            _popup.Hide();
        _popup = null;
    }

    internal void SetLoadingScreen(BKLoadingScreen screen)
    {
        _loadingScreen = screen;
    }

    internal void ClearLoadingScreen()
    {
        _loadingScreen = null;
    }

    private void OnPanelShown(BKEventParameter p)
    {
        Debug.Log("[panel] " + p.StringValue + " shown");
    }

    private void OnPanelHidden(BKEventParameter p)
    {
        Debug.Log("[panel] " + p.StringValue + " hidden");
    }
}
