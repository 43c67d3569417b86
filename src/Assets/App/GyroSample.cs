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

        internal GyroSample(float pX, float pY, Quaternion pDA, float pDif, float pDif2)
        {
            timestamp = pX;
            duration = pY;
            rotation = pDA;
            angle = pDif;
            weight = pDif2;
        }
    }
}
