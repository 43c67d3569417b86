/*
 * Turns right and left key presses into global CarouselNext and CarouselPrevious events. It
 * returns this object so the selection stays put; up and down use the base lookup.
 */
using App;
using UnityEngine;

class CarouselEventKeyNavigation : UIKeyNavigation
{
    protected override GameObject GetRight()
    {
        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.CarouselNext);
        return gameObject;
    }
    
    protected override GameObject GetLeft()
    {
        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.CarouselPrevious);
        return gameObject;
    }
}
