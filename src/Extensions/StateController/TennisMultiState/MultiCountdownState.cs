using UnityEngine;
using App;

/// <summary>
/// Logic state countdown.
/// </summary>
public class MultiCountdownState : CountdownState
{
    internal override void OnEnter()
    {
        base.OnEnter();
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.GameMan.Room.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Multiplayer.DeviceMan.SelectDeviceByID(slot.Index);
        }
    }
}
