using UnityEngine;

// An achievement placed in the scene; conditions and rewards point at it.
class BasicAchievement : MonoBehaviour
{
}
