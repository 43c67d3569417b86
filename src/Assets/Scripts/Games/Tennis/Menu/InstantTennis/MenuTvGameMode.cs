/*
 * Instant-tennis menu mode limited to one player instead of three.
 */
using UnityEngine;

internal class MenuTvGameMode : InstantTennisMenuGameMode
{
	internal override int MaxPlayers { get { return 1; } }	
}
