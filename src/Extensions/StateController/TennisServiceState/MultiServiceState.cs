using UnityEngine;
using App;

internal class MultiServiceState : ATennisServiceState
{
    private MultiServicePanel servicePanel;

    internal override void OnEnter()
    {
        base.OnEnter();
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.GameMan.Room.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Multiplayer.DeviceMan.SelectDeviceByID(slot.Index);
        }
        servicePanel = ServiceLocator<GameContext>.ServiceContainer.GUIMan.Present("MultiServicePanel") as MultiServicePanel;
        servicePanel.Initialize(serverIsPlayer);
    }
}
