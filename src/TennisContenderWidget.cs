/*
 * Shows one contender as a name label, a tinted background and a face sprite. SetColorAndSprite
 * updates the background and face but leaves the name unchanged.
 */
using UnityEngine;
internal class TennisContenderWidget : MonoBehaviour {
	
	#region public fields
	public UILabel nameLabel;
	public UISprite backgroundToColor;
	public UISprite faceSprite;
	#endregion

	#region interface

	internal void SetContender (string name, Color color, string face)
	{
		nameLabel.text = name;
		backgroundToColor.color = color;
		faceSprite.spriteName = face;
	}
	
	internal void SetColorAndSprite (Color color, string face)
	{
		backgroundToColor.color = color;
		faceSprite.spriteName = face;
	}
	#endregion
}
