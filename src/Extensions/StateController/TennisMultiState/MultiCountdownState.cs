/*
 * Runs the tennis countdown and, on entry, calls SelectDeviceByID on the network dispatcher for
 * each room slot's index.
 */
using UnityEngine;
using App;

/// <summary>
/// Logic state countdown.
/// </summary>
internal class MultiCountdownState : TennisBeginState
{
    internal override void OnEnter()
    {
        base.OnEnter();
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.PlayerContext.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SelectDeviceByID(slot.Index);
        }
    }
}
