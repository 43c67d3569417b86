using App;
using UnityEngine;

class CarouselEventKeyNavigation : UIKeyNavigation
{
    protected override GameObject GetRight()
    {
        ServiceLocator<GameContext>.ServiceContainer.EventManager.SendEvent(BKEventType.CarouselNext);
        return gameObject;
    }
    
    protected override GameObject GetLeft()
    {
        ServiceLocator<GameContext>.ServiceContainer.EventManager.SendEvent(BKEventType.CarouselPrevious);
        return gameObject;
    }
}
