/*
 * Manages three popups (buy, message and no-network), each with a label, a root object and an
 * alpha tween. Showing activates the root and plays the fade forward. Hiding only plays the fade
 * in reverse, so the root stays active unless the matching end callback runs afterwards. That
 * callback deactivates the root once alpha is below 0.1.
 */
using UnityEngine;

internal class PopUpPanel : BKMenuPanel
{
	public UILabel messageBuyLabel;
	public GameObject popUpBuyGO;
	public TweenAlpha popUpBuyTweenAlpha; 
	
	public UILabel messagePopUpLabel;
	public GameObject popUpGO;
	public TweenAlpha messagePopUpTweenAlpha; 
	
	public UILabel messageNoNetworkLabel;
	public GameObject popUpNoNetworkGO;
	public TweenAlpha messageNoNetworkTweenAlpha; 
	
	
	internal void SetBuyMessage(string text)
	{
		this.messageBuyLabel.text = text;
	}
	
	internal void SetBuyVisible(bool isIt)
	{
		if(isIt)
		{
			popUpBuyGO.SetActive(true);
			popUpBuyTweenAlpha.PlayForward();
		}
		else
		{
			popUpBuyTweenAlpha.PlayReverse();
		}
	}
	
	public void OnEndBuyTweenAlpha()
	{
		// The alpha check tells a finished fade-out from a finished fade-in, which also ends here.
		if(popUpBuyTweenAlpha.value < 0.1f)
		{
			popUpBuyGO.SetActive(false);
		}	
	}
	
	internal void SetPopUpMessage(string text)
	{
		this.messagePopUpLabel.text = text;
	}
	
	internal void SetPopUpVisible(bool isIt)
	{
		if(isIt)
		{
			popUpGO.SetActive(true);
			messagePopUpTweenAlpha.PlayForward();
		}
		else
		{
			messagePopUpTweenAlpha.PlayReverse();
		}
	}
	
	public void OnEndMessageTweenAlpha()
	{
		if(messagePopUpTweenAlpha.value < 0.1f)
		{
			popUpGO.SetActive(false);
		}	
	}
	
	internal void SetNoNetworkMessage(string text)
	{
		this.messageNoNetworkLabel.text = text;
	}
	
	internal void SetNoNetworkVisible(bool isIt)
	{
		if(isIt)
		{
			popUpNoNetworkGO.SetActive(true);
			messageNoNetworkTweenAlpha.PlayForward();
		}
		else
		{
			messageNoNetworkTweenAlpha.PlayReverse();
		}
	}
	
	public void OnEndNoNetworkTweenAlpha()
	{
		if(messageNoNetworkTweenAlpha.value < 0.1f)
		{
			popUpNoNetworkGO.SetActive(false);
		}	
	}

}
