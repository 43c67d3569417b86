/*
 * Declares a tennis game mode that adds nothing to its TennisGameMode base.
 */
using UnityEngine;

internal class TennisAcceleroGameMode : TennisGameMode 
{
}
