/*
 * Gives this object the NGUI selection and switches the UI camera to the controller scheme, but
 * only when key navigation is on. With selectOnEnable set, this happens each time the object is
 * enabled.
 */
using App;
using UnityEngine;

/// <summary>
/// This class handles the focuses
/// </summary>
class NavigationFocus : MonoBehaviour
{
    #region Editor
    public bool selectOnEnable;
    #endregion

    #region Mono
    private void OnEnable()
    {
        if (selectOnEnable)
        {
            SelectObject();
        }
    }
    #endregion

    #region API
    internal void SelectObject()
    {
        if ( ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsUseKeyNavigation )
        {
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = gameObject;
        }
    }
    #endregion
}
