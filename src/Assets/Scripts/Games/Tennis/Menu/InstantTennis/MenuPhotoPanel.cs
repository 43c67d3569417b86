/*
 * Menu panel adding no behaviour beyond its base panel.
 */
using UnityEngine;

internal class MenuPhotoPanel : BKMenuPanel
{
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	void OnDestroy()
	{
	}
}
