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

	#region Private Methods
	#endregion Private Methods
}
