using UnityEngine;

/// <summary>
/// Receives the end of the boot pages (BumperPanel sends NotifyNextBootScene upwards): shows the loading screen,
/// starts the next scene's objects, then removes the loading screen and the boot pages.
/// </summary>
internal class BootSequence : MonoBehaviour
{
    public GameObject[] nextScene;
    public BKLoadingScreen loadingScreen;
    public float loadingDuration = 0.5f;

    private void NotifyNextBootScene()
    {
        if (loadingScreen)
            loadingScreen.gameObject.SetActive(true);

        foreach (GameObject go in nextScene)
            go.SetActive(true);

        Invoke("FinishBoot", loadingDuration);
    }

    private void FinishBoot()
    {
        if (loadingScreen)
            loadingScreen.DestroyLoadingScreen();

        Destroy(gameObject);
    }
}
