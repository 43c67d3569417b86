using UnityEngine;

/// <summary>
/// The photo screen: a shutter flash when the shot is taken, then the taken picture.
/// </summary>
internal class SnapShotPanel : BKMenuPanel
{
	public UITexture picture;
	public UITweener shutterTween;

	internal Texture2D sprite
	{
		set
		{
			if (picture)
				picture.mainTexture = value;
		}
	}

	internal void TakeShot()
	{
		if (shutterTween)
		{
			shutterTween.ResetToBeginning();
			shutterTween.PlayForward();
		}
	}
}
