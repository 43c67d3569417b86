/*
 * Menu state with no behaviour beyond its base, identified as state 5.
 */
using UnityEngine;

internal class MoreGameState : BKMenuState 
{
	internal override int StateId{get{return 5;}}
}
