/*
 * Panel type with no fields or behaviour beyond ATennisMenuPanel.
 */
using UnityEngine;

internal class InputSelectionPanel : ATennisMenuPanel
{
	#region Public Fields

	#endregion Public Fields

	#region Public Methods
	#endregion Public Methods

	#region Private Methods
	#endregion Private Methods
}
