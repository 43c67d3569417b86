/*
 * Menu panel with no members beyond its base panel.
 */
using UnityEngine;

internal class MoreGamePanel : BKMenuPanel
{
	
}
