/*
 * Pairs an achievement with a comparison and target level, defaulting to ">= 1".
 */
using UnityEngine;

[System.Serializable]
class AchievementCondition
{
	public BasicAchievement achievement;
	public EComparison comparison = EComparison.GreaterEquals;
	public int targetLevel = 1;
}
