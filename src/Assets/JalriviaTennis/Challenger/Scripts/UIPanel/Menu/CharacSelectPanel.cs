/*
 * Holds the character-select widgets that CharacSelectState drives: the court background, lock
 * label and sprite, head sprite and next button. Both setters only change sprite names, one for
 * the court preview and one for the face looked up by character index.
 */
using UnityEngine;

internal class CharacSelectPanel : ATennisMenuPanel
{
	#region Public Fields
	public UILabel          lockLabel;
    public UISprite         lockSprite;
    public UISprite         bgCourt;
    public GameObject       nextButton;
    public UISprite         charHeadSprite;
	#endregion Public Fields

    internal void SetPreviewSprite(string i_Name)
    {
        bgCourt.spriteName = i_Name;
    }

    // The small picture of the chosen character (phone side, while waiting)
    internal void SetPictureInPictureIndex(int characterIndex)
    {
        charHeadSprite.spriteName = App.ServiceLocator<App.GameContext>.ServiceContainer.PlayerContext.GetCharacterFromIndex(characterIndex).spriteFaceName;
    }

	#region Private Methods
	#endregion Private Methods
}
