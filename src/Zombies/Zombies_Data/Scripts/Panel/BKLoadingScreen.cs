using UnityEngine;
using App;

class BKLoadingScreen : MonoBehaviour 
{
    //references
	internal static BKLoadingScreen Current;

    protected virtual void Awake()
    {
        // Kept across scene loads and registered with the UIManager, so it can stay up while
        // scenes change.
        Object.DontDestroyOnLoad(this);
		ServiceLocator<GameContext>.ServiceContainer.UIManager.SetLoadingScreen(this);
    }

    /// <summary>
    /// Destroying the screen also unloads unused assets and clears the UIManager's reference.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // unload all unused assets
        Resources.UnloadUnusedAssets();
		ServiceLocator<GameContext>.ServiceContainer.UIManager.ClearLoadingScreen();
    }

    internal virtual void DestroyLoadingScreen()
    {
        Object.DestroyObject(gameObject);
    }
}
