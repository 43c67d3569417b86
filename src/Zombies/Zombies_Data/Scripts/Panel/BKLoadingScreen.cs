using UnityEngine;
using App;

class BKLoadingScreen : MonoBehaviour 
{
    //references
	internal static LoadingScreenController Current;

    protected virtual void Awake()
    {
        Object.DontDestroyOnLoad(this);
		ServiceLocator<GameContext>.ServiceContainer.MenuManager.SetLoadingScreen(this);
    }

    protected virtual void OnDestroy()
    {
        // unload all unused assets
        Resources.UnloadUnusedAssets();
		ServiceLocator<GameContext>.ServiceContainer.MenuManager.ClearLoadingScreen();
    }

    internal virtual void DestroyLoadingScreen()
    {
        Object.DestroyObject(gameObject);
    }
}
