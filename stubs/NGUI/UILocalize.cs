// Stand-in for NGUI's UILocalize: on a label, shows the text of its key in the current language, from its Start on,
// again each time it appears, and after every "OnLocalize" (a change of Localization.language). The change is applied at
// the end of the frame, so a language set and put back within one frame (the settings' carousel does) shows nothing.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	private bool mStarted;
	private bool mChanged;

	private void OnEnable()
	{
		if (mStarted)
			Apply();
	}

	private void Start()
	{
		mStarted = true;
		Apply();
	}

	/// <summary>
	/// NGUI's UILocalize sets the text here at once; this stub waits for LateUpdate.
	/// </summary>
	private void OnLocalize()
	{
		mChanged = true;
	}

	private void LateUpdate()
	{
		if (mChanged)
			Apply();
	}

	private void Apply()
	{
		mChanged = false;
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = Localization.Get(key);
	}
}
