using UnityEngine;

/**
 * Main panel that contains UI elements
 * 
 * A Panel is a group of widgets.
 * 
 **/
class BKMenuPanel : BKPanel
{
    [Tooltip("The GameObject that contains the back button of this panel. Can be null.")]
    public GameObject backButtonGroup;

   /* ===============================
    *   User defined methods
    * ===============================*/

	/**
	 * Method to activate the back button UI when appropriate
	 * */
    internal void ShowBackButton()
    {
        // Uses Unity's object test, so an unassigned or destroyed group is skipped and panels
        // without a back button can call these freely.
        if (backButtonGroup)
		{
            backButtonGroup.SetActive(true);
		}
    }

    internal void HideBackButton()
    {
        if (backButtonGroup)
        {
            backButtonGroup.SetActive(false);
        }
    }
}
