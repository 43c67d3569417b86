using UnityEngine;

/// <summary>
/// On the menu character models: switches between the selected look (random idle animations on, highlight shown)
/// and the neutral look (locked characters, or leaving the selection).
/// </summary>
internal class MenuCharacter : MonoBehaviour
{
	public MenuAnimatorController idleAnimations;
	public GameObject[] selectedOnly;

	// The carousel locks on a playable character (CharacSelect3DPanel.SetSelected(true)): the selected look.
	internal void LockModel()
	{
		Apply(true);
	}

	/// <summary>
	/// Neutral look: idle animations off and highlight objects hidden.
	/// </summary>
	internal void UnlockModel()
	{
		Apply(false);
	}

	private void Apply(bool a_selected)
	{
		// Unity's null test skips a missing or destroyed controller.
		if (idleAnimations)
			idleAnimations.enabled = a_selected;

		if (selectedOnly != null)
			foreach (GameObject go in selectedOnly)
				go.SetActive(a_selected);
	}
}
