/*
 * Value type bundling one gyro sample's timestamp, duration, rotation, angle and weight; as a
 * struct it is copied on assignment, so changing a copy leaves the stored sample unchanged.
 */
using UnityEngine;

namespace App
{
    internal struct GyroSample
    {
        internal float timestamp;

        internal float duration;

        internal Quaternion rotation;

        internal float angle;

        internal float weight;

        internal GyroSample(float timestamp, float duration, Quaternion rotation, float angle, float weight)
        {
            this.timestamp = timestamp;
            this.duration = duration;
            this.rotation = rotation;
            this.angle = angle;
            this.weight = weight;
        }
    }
}
