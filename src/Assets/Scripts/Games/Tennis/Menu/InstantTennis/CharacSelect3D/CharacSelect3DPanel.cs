/*
 * Exposes the carousel and switches the centered model's MenuCharacter between locked and unlocked
 * display from a lock flag.
 */
using UnityEngine;

internal class CharacSelect3DPanel : BKMenuPanel
{
	public Carousel3D carousel;

	internal void SetSelected(bool a_isLock)
	{
		if(a_isLock)
		{
			carousel.centerModel.GetComponent<MenuCharacter>().LockModel();
		}
		else
		{
			carousel.centerModel.GetComponent<MenuCharacter>().UnlockModel();	
		}
	}
}
