/*
 * Displays a strength bar for touch input. SetFillAmount sets the bar's fill and samples the value
 * tweeners at the same amount, and the show tweens play forward or in reverse. Awake caches the
 * screen-space bounds of the wrapper and collider widgets and resets every tweener to its start.
 */
using UnityEngine;
using App;

internal class TouchStrengthWidget : MonoBehaviour
{
	#region public fields
	public UITweener[] valueTweeners;
	public UISprite filledBar;
	public UIWidget wrapperWidget;
	public UIWidget colliderWidget;
	public UITweener[] showTweens;
	#endregion
	
	#region private fields
	protected Bounds CachedWrapperBounds;
	protected Bounds CachedColliderBounds;
	#endregion
	
	#region properties
	internal Bounds WrapperBounds
	{
		get
		{
			return CachedWrapperBounds;
		}
	}
	
	internal Bounds ColliderBounds
	{
		get
		{
			return CachedColliderBounds;
		}
	}
	#endregion
	
	#region interface
	internal void SetFillAmount (float newAmount)
	{
		filledBar.fillAmount = newAmount;
		foreach( UITweener tween in valueTweeners)
		{
			tween.Sample(newAmount, true);
		}
	}
	#endregion
	
	
	#region mono
	private void Awake ()
	{
		// The bounds are computed once here, so later moves or resolution changes are not
		// reflected.
		Vector3 position = ServiceLocator<GameContext>.ServiceContainer.UIManager.uiCamera.WorldToScreenPoint(wrapperWidget.transform.position);
		float aspectRatio = (float)Screen.width / Screen.height;
		// The UI is 1536 units tall and its width scales with aspect ratio, so widget sizes become
		// pixels; for example, a widget 768 units tall on a 1080-pixel-high screen is 540 pixels.
		float widthRatio = ((float)wrapperWidget.width / (1536f * aspectRatio)) * (float)Screen.width;
		float heightRatio = ((float)wrapperWidget.height / 1536f) * (float)Screen.height;

		CachedWrapperBounds = new Bounds (position, new Vector3 (widthRatio, heightRatio, 0));
		
		position = ServiceLocator<GameContext>.ServiceContainer.UIManager.uiCamera.WorldToScreenPoint(colliderWidget.transform.position);
		widthRatio = ((float)colliderWidget.width / (1536f * aspectRatio)) * (float)Screen.width;
		heightRatio = ((float)colliderWidget.height / 1536f) * (float)Screen.height;
		CachedColliderBounds = new Bounds (position, new Vector3 (widthRatio, heightRatio, 0));
		
		foreach(UITweener tween in showTweens)
		{
			tween.Sample(0f, true);
		}
		
				// Value tweeners start at 0, matching an empty bar.
				foreach(UITweener tween in valueTweeners)
		{
			tween.Sample(0f, true);
		}
		
	}
	#endregion
	

	#region interface
	internal void PlayShowTweens ()
	{
		foreach(UITweener tween in showTweens)
		{
			tween.PlayForward();
		}
	}
	
	internal void ReverseShowTweens ()
	{
		foreach(UITweener tween in showTweens)
		{
			tween.PlayReverse();
		}
	}
	
	#endregion
}
