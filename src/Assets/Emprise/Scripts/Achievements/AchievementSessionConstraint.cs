/*
 * Component holding a per-session unlock limit, set to one by default.
 */
using UnityEngine;

class AchievementSessionConstraint : MonoBehaviour
{
	public int maxUnlockPerSession = 1;
}
