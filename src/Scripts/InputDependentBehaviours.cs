/*
 * At Awake, enables each listed script when the login settings' current input type is in
 * targetInputs and disables it otherwise. This keeps components active only for chosen input
 * types.
 */
using App;
using UnityEngine;

class InputDependentBehaviours : MonoBehaviour
{
    public System.Collections.Generic.List<App.InputType> targetInputs;
    public MonoBehaviour[] scriptsToHandle;

    private void Awake()
    {
        foreach (MonoBehaviour behaviour in scriptsToHandle)
        {
            App.InputType currentInput = ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsInput;
            if (targetInputs.Contains(currentInput))
            {
                behaviour.enabled = true;
            }
            else
            {
                behaviour.enabled = false;
            }
        }
    }
}
