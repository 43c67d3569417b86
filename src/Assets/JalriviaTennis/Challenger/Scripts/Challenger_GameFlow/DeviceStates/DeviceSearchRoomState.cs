/*
 * Searches for a host device and joins it. Entering turns on auto-connect and starts a search,
 * UpdateState repeats the search every RefreshInterval seconds, and leaving stops it. Once a
 * client connects, a join request is sent. The join reply stores the assigned character index on
 * the MenuDeviceGameMode and calls ChangeState with this state's id, while losing reachability
 * calls ChangeState(0).
 */
using UnityEngine;

using App;

internal class DeviceSearchRoomState : BKMenuState
{
    protected MenuDeviceGameMode   DeviceGameMode;
    protected float                RefreshTimer     = 0f;
    protected float                RefreshInterval  = 5f;

    public DeviceSearchRoomState()
    {
    }

    internal override int StateId
    {
        get { return 2; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        // The as-cast gives null if the current game mode is not a MenuDeviceGameMode, and
        // OnJoinSuccess writes through this field.
        DeviceGameMode  = _gameMode as MenuDeviceGameMode;
        RefreshTimer    = 0f;

        ServiceLocator<GameContext>.ServiceContainer.Network.AutoConnect = true;
        ServiceLocator<GameContext>.ServiceContainer.Network.StartSearching();
    }

    internal override int UpdateState()
    {
        // We should wait a certain time until refresh the list of devices
        RefreshTimer += Time.deltaTime;
        if (RefreshTimer >= RefreshInterval)
        {
            // Modulo keeps the overshoot. With the 5 second interval, a timer of 5.03 becomes
            // 0.03, so searches stay on a 5 second cadence instead of drifting by each frame's
            // excess.
            RefreshTimer %= RefreshInterval;

            ServiceLocator<GameContext>.ServiceContainer.Network.StartSearching();
        }

        int nextState = base.UpdateState();

        // For the first second after entering, the base's result is replaced with this state's own
        // id.
        if (_timeElapsedSinceEnter <= 1f)
        {
            nextState = StateId;
        }
        
        return nextState;
    }

    internal override void OnExit()
    {
        base.OnExit();

        ServiceLocator<GameContext>.ServiceContainer.Network.StopSearching();
    }

    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.ReachableChanged += OnNetworkStatusChanged;
        ServiceLocator<GameContext>.ServiceContainer.Network.ClientConnected += OnConnectionSuccess;
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.JoinedHandler += OnJoinSuccess;
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.NetworkStatus.ReachableChanged -= OnNetworkStatusChanged;
        ServiceLocator<GameContext>.ServiceContainer.Network.ClientConnected -= OnConnectionSuccess;
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.JoinedHandler -= OnJoinSuccess;
    }

    protected void OnNetworkStatusChanged(bool a_isConnected)
    {
        if (!a_isConnected)
            ChangeState(0);
    }

    protected void OnConnectionSuccess(int a_clientId)
    {
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SendJoinRequest(-1);
    }

    protected void OnJoinSuccess(int a_charIndex)
    {
        DeviceGameMode.CharacterIndex = a_charIndex;

        ChangeState(StateId);
    }
}
