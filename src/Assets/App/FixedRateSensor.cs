/*
 * Sensor subclass that sets its mode to Fixed after the base constructor has run, with or without
 * a tracker.
 */
using UnityEngine;

namespace App
{
    internal partial class FixedRateSensor : SensorBase
    {
        internal FixedRateSensor()
        {
            mode = SensorMode.Fixed;
        }

        internal FixedRateSensor(GyroTracker tracker) : base(tracker)
        {
            mode = SensorMode.Fixed;
        }
    }
}
