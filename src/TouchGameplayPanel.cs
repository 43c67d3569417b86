/*
 * Spawns a pressure-point marker under the bottom-left anchor at a touched screen position and
 * destroys it after two seconds.
 */
using UnityEngine;

internal class TouchGameplayPanel : BKPanel {
	public UIArrowFeedback arrowFeedback;
	public GameObject pressurePointPrefab;
	public Transform bottomLeftAnchor;

	internal void SpawnPressurePoint (Vector2 coord)
	{
		Vector2 coordPostProcessed = Vector2.zero;
		
		// Converts screen pixels to a UI 1536 units tall; for example, on a 768-pixel-high screen,
		// x 100 becomes 200.
		coordPostProcessed.x = (coord.x / (Screen.height / 1536f));
		coordPostProcessed.y = (coord.y / (Screen.height / 1536f)) * (Screen.width / Screen.height);
		
		GameObject instance = GameObject.Instantiate(pressurePointPrefab) as GameObject;
		instance.transform.parent = bottomLeftAnchor;
		instance.transform.localPosition = coordPostProcessed;
		instance.transform.localRotation = pressurePointPrefab.transform.localRotation;
		instance.transform.localScale = pressurePointPrefab.transform.localScale;
		
		Destroy(instance, 2f);
	}
}
