/*
 * Forwards NGUI drag and press messages up the hierarchy as Dragging and Pressing, for an ancestor
 * to handle.
 */
using UnityEngine;

public class CarouselInputPanel : MonoBehaviour
{
    #region Messages
    private void OnDrag(Vector2 Delta)
    {
        SendMessageUpwards("Dragging", Delta);
    }

    private void OnPress(bool Pressing)
    {
        SendMessageUpwards("Pressing", Pressing);
    }
    #endregion
}
