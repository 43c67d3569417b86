using UnityEngine;

/// <summary>
/// Camera-motion rally HUD: the left/right hit hotspots, the stretched hit zone and the warning overlay.
/// </summary>
internal class MotionGameplayPanel : BKPanel
{
	public HotSpot leftSpot;
	public HotSpot rightSpot;

	public UIStretch stretchWidth;
	public UIStretch stretchOffset;

	public UILabel warningLabel;
	public GameObject warningOverlay;

	internal void ToggleWarningScreen(string message)
	{
		warningLabel.text = message;
		warningOverlay.SetActive(!warningOverlay.activeSelf);
	}
}
