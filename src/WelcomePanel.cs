/*
 * Welcome panel that sets the current player's name and a tutorial text with its image.
 */
using UnityEngine;

internal class WelcomePanel : BKPanel {
	//---------------------------------------------------------------------
	// PUBLIC MEMBERS
	//---------------------------------------------------------------------
	public UILabel CurrentPlayerName;
	public UILabel tutoLabel;
	public UITexture tutoTex;

	internal void SetPlayerName(string _text)
	{
		CurrentPlayerName.text = _text;
	}

	internal void SetTutorial(string text, Texture texture)
	{
		tutoLabel.text = text;
		tutoTex.mainTexture = texture;
	}
}
