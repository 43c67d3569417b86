// Stand-in for NGUI's UIKeyNavigation: on an arrow key (OnKey from UICamera) the selection moves to the object
// the matching Get* method names; by default the onLeft/onRight/onUp/onDown objects set in the scene.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
	public GameObject onUp;
	public GameObject onDown;
	public GameObject onLeft;
	public GameObject onRight;

	protected virtual void OnKey(KeyCode key)
	{
		GameObject go = null;
		if (key == KeyCode.LeftArrow)
			go = GetLeft();
		else if (key == KeyCode.RightArrow)
			go = GetRight();
		else if (key == KeyCode.UpArrow)
			go = GetUp();
		else if (key == KeyCode.DownArrow)
			go = GetDown();
		if (go != null)
			UICamera.selectedObject = go;
	}

	protected virtual GameObject GetLeft()
	{
		return onLeft;
	}

	protected virtual GameObject GetRight()
	{
		return onRight;
	}

	protected virtual GameObject GetUp()
	{
		return onUp;
	}

	protected virtual GameObject GetDown()
	{
		return onDown;
	}
}
