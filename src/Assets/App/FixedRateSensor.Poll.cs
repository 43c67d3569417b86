using UnityEngine;

namespace App
{
    internal partial class FixedRateSensor
    {
        private float lastPollTime = float.MinValue;

        // True when a new sample is due (one tracker sample period since the last one); feeds the tracker's axes.
        internal override bool Poll()
        {
            if (tracker == null)
                return false;

            float elapsed = Time.time - lastPollTime;
            if (elapsed < tracker.SampleRate)
                return false;

            lastPollTime = Time.time;
            Vector3 rate = Input.gyro.rotationRate;
            tracker.XAxis.AddSample(rate.x, tracker.SampleRate);
            tracker.YAxis.AddSample(rate.y, tracker.SampleRate);
            tracker.ZAxis.AddSample(rate.z, tracker.SampleRate);
            return true;
        }
    }
}
