using UnityEngine;

/// <summary>
/// This class is a simple switch with two state : on or off.
/// </summary>
class BKToggle : ATwoStateWidget
{
}
