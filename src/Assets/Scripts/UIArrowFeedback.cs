using UnityEngine;

// Swipe arrow drawn on the touch HUD (1536 px high, anchored bottom-left).
class UIArrowFeedback : ArrowFeedback
{
    // Shows the arrow at the start of a touch (screen pixels).
    internal void Show(Vector2 screenPos)
    {
        float scale = Screen.height / 1536f;
        transform.localPosition = new Vector3(screenPos.x / scale, screenPos.y / scale, 0f);
        Show();
    }
}
