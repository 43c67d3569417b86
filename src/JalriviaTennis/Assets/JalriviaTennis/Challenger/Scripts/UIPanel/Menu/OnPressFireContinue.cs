/*
 * Triggers the global Continue event when the attached object is pressed, not when it is released.
 */
using App;

public class OnPressFireContinue : UnityEngine.MonoBehaviour
{
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.Continue);
        }
    }
}
