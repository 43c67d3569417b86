using UnityEngine;

/// <summary>
/// One slot of the room panel: shows which player sits in it, or that it is free (index below 0).
/// </summary>
internal class SlotWidget : MonoBehaviour
{
	public UILabel slotLabel;
	public GameObject occupiedGroup;

	internal void SetSlotIndex(int a_index)
	{
		if (occupiedGroup)
			occupiedGroup.SetActive(a_index >= 0);

		if (slotLabel)
			slotLabel.text = a_index >= 0 ? "P" + (a_index + 1) : "-";
	}
}
