using UnityEngine;

/**
 * The HUD canvas of the UIManager: holds the floating text shown over the screen.
 **/
internal class MainCanvasManager
{
    internal UIFloatingTextManager uiFloatingTextManager = new UIFloatingTextManager();
}

/**
 * Transient HUD texts (fault, too far...): a label placed at a viewport position, removed after a while.
 **/
internal class UIFloatingTextManager
{
    internal Transform parent;
    internal float lifeTime = 1.5f;
    private int _lastId;

    internal int DisplayFloatingText(string text, Vector2 viewportPos)
    {
        _lastId++;
        GameObject go = new GameObject("FloatingText" + _lastId);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3((viewportPos.x - 0.5f) * Screen.width, (viewportPos.y - 0.5f) * Screen.height, 0f);
        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        Object.Destroy(go, lifeTime);
        return _lastId;
    }
}

/**
 * The 3D canvas of the UIManager: holds the texts floating in the court.
 **/
internal class WorldCanvas
{
    internal WorldFloatingTextManager worldFloatingTextManager = new WorldFloatingTextManager();
}

internal class WorldFloatingTextManager
{
    internal float lifeTime = 1.5f;

    internal GameObject AddFloatingText(string text, Vector3 worldPos, GameObject prefab)
    {
        GameObject go = prefab ? (GameObject)Object.Instantiate(prefab) : new GameObject("FloatingText", typeof(TextMesh));
        go.transform.position = worldPos;
        go.GetComponent<TextMesh>().text = text;
        Object.Destroy(go, lifeTime);
        return go;
    }
}
