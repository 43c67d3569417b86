/*
 * Scrollable terms panel. While enabled, it listens to the Down and Up input buttons and scrolls
 * the view by -1 or 1 on each press.
 */
using UnityEngine;
using App;

internal class TosPanel : BKMenuPanel 
{
	
	#region Members
	/// <summary>
	/// The m_scroll panel.
	/// </summary>
	public UIPanel scrollPanel;
	/// <summary>
	/// The m_scroll view.
	/// </summary>
	public UIScrollView scrollView;
	#endregion
	
	#region Monobehavior methods
	
	void OnEnable()
	{
		ServiceLocator<GameContext>.ServiceContainer.Input.Buttons[InputButton.Down].Pressed +=OnDownPressed;
		ServiceLocator<GameContext>.ServiceContainer.Input.Buttons[InputButton.Up].Pressed +=OnUpPressed;
	}
	
	void OnDisable()
	{
		// Removing exactly the handlers added in OnEnable keeps them from stacking up over
		// repeated enable cycles.
		ServiceLocator<GameContext>.ServiceContainer.Input.Buttons[InputButton.Down].Pressed -=OnDownPressed;
		ServiceLocator<GameContext>.ServiceContainer.Input.Buttons[InputButton.Up].Pressed -=OnUpPressed;
	}
	
	void Update ()
	{
	}
	
	#endregion
		
	#region Control Down/Up
		
	private void OnDownPressed(bool a_isPressed)
	{
		// Handlers receive a pressed flag; a false value is ignored.
		if(a_isPressed)
		{
			scrollView.Scroll(-1);
		}
	}
	
	private void OnUpPressed(bool a_isPressed)
	{	
		if(a_isPressed)
		{
			scrollView.Scroll(1);
		}
	}
	
	#endregion
}
