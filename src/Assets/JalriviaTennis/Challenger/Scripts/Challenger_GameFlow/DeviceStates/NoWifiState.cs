/*
 * Waits for the network to become reachable, then calls ChangeState with its own id. That happens
 * either from the ReachableChanged event or, on entry, from a direct check, since the event only
 * reports changes.
 */
using UnityEngine;
using App;

internal class NoWifiState : BKMenuState
{
    public NoWifiState()
    {
    }

    internal override int StateId
    {
        get { return 0; }
    }

    internal override bool IsNetworkAvailable
    {
        get { return ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.IsReachable; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        // In case we trigger this state and we are already connected, we should exit.
        if (ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.IsReachable)
            ChangeState(StateId);
    }

    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.ReachableChanged += OnNetworkStatusChanged;
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.ReachableChanged -= OnNetworkStatusChanged;
    }

    protected void OnNetworkStatusChanged(bool a_isConnected)
    {
        // Only a change to reachable acts; losing reachability while in this state is ignored.
        if (a_isConnected)
            ChangeState(StateId);
    }
}
