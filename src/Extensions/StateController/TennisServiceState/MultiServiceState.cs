/*
 * Multiplayer serve state: on entry it calls SelectDeviceByID for each room slot's index, then
 * shows the multiplayer serve panel set up for whether the local player serves.
 */
using UnityEngine;
using App;

internal class MultiServiceState : ATennisServiceState
{
    private MultiServicePanel servicePanel;

    internal override void OnEnter()
    {
        base.OnEnter();
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.PlayerContext.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SelectDeviceByID(slot.Index);
        }
        servicePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("MultiServicePanel") as MultiServicePanel;
        servicePanel.Initialize(serverIsPlayer);
    }
}
