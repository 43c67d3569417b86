// Stand-in for NGUI's UIButtonMessage: when its object is clicked, it sends the message functionName to the target
// object (its own object when no target is set), as scenes use it to call a script without code.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	private void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, null, SendMessageOptions.DontRequireReceiver);
	}
}
