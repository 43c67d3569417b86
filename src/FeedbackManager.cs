using UnityEngine;
using App;

/// <summary>
/// Shows and hides the tutorial hints of the match.
/// </summary>
internal class FeedbackManager : MonoBehaviour
{
	internal void ShowShootPanelFeedback()
	{
		ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("ShootPanel");
	}

	internal void HideShootPanelFeedback()
	{
		BKPanel panel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("ShootPanel");
		if (panel != null)
		{
			panel.Hide();
		}
	}
}
