/*
 * Panel that only exposes its tweeners and the two contender widgets.
 */
using UnityEngine;

internal class TennisIntroPanel : BKPanel
{
	#region public fields
	public UITweener[] tweeners;
	public TennisContenderWidget playerLeftWidget;
	public TennisContenderWidget playerRightWdiget;
	#endregion
}
