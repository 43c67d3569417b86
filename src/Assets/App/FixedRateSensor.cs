using UnityEngine;

namespace App
{
    internal partial class FixedRateSensor : SensorBase
    {
        internal FixedRateSensor()
        {
            mode = SensorMode.Fixed;
        }

        internal FixedRateSensor(GyroTracker a) : base(a)
        {
            mode = SensorMode.Fixed;
        }
    }
}
