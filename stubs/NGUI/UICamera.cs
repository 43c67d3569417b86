// Stand-in for NGUI's UICamera (the event system of the UI): the host's taps, presses and keys are delivered
// to GameObjects as NGUI does, by message name (OnPress(bool), OnDrag(Vector2), OnClick(), OnKey(KeyCode)); the
// selected object gets OnSelect(false) when it loses the selection and the new one OnSelect(true).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// NGUI's ControlScheme also has Mouse, as its first value; this stub has only Touch and
	/// Controller.
	/// </summary>
	public enum ControlScheme
	{
		Touch,
		Controller,
	}

	public static ControlScheme currentScheme = ControlScheme.Touch;

	private static GameObject mSelected;

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
				return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
				Notify(old, "OnSelect", false);
			if (value != null)
				Notify(value, "OnSelect", true);
		}
	}

	// Sends a message to the object's components if the object is active.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// Host: a tap on the object (press, release, click).
	internal static void Tap(GameObject go)
	{
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}

	// Host: a finger or button held down (true) or released (false) on the object.
	internal static void Press(GameObject go, bool pressed)
	{
		Notify(go, "OnPress", pressed);
	}

	// Host: the finger held on the object moved by delta (screen pixels) since the last frame.
	internal static void Drag(GameObject go, Vector2 delta)
	{
		Notify(go, "OnDrag", delta);
	}

	// Host: a key pressed while an object is selected (remote control navigation).
	internal static void Key(KeyCode key)
	{
		Notify(mSelected, "OnKey", key);
	}
}
