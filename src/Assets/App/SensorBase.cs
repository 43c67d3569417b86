/*
 * Abstract base for sensors that read from a GyroTracker, carrying the tracker plus a mode and
 * rate that subclasses may change; Poll is the member each subclass must implement.
 */
using UnityEngine;

namespace App
{
    internal abstract class SensorBase
    {
        internal abstract bool Poll();
        protected GyroTracker tracker;

        protected SensorMode mode;

        protected SensorRate rate;

        /// <summary>
        /// Leaves tracker null and mode and rate at their enum defaults.
        /// </summary>
        internal SensorBase()
        {
        }

        internal SensorBase(GyroTracker tracker)
        {
            this.tracker = tracker;
            mode = SensorMode.Default;
            rate = SensorRate.Normal;
        }

        internal SensorMode Mode
        {
            get { return mode; }
        }

        internal SensorRate Rate
        {
            get { return rate; }
        }

        internal virtual ExtraSensor ExtraData
        {
            // For a class type default is null, so this returns null unless overridden.
            get { return default(ExtraSensor); }
        }
    }
}
