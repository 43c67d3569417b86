using UnityEngine;

// What an achievement grants when it is reached.
abstract class ABKReward : MonoBehaviour
{
	internal abstract void GrantReward(BasicAchievement achievement);
}
