using System;
using System.Collections.Generic;

// Behaviour of the AI opponent at one difficulty (scene data).
[Serializable]
internal class IAData
{
    // speed coefficients of consecutive strong shots
    public List<float> strongShootCoeff = new List<float>();
    // the AI may strong-shoot when it has less than this left to run
    public float distanceStrongShoot;
    // distance from the human player of the AI's targets
    public float targetRangeMin;
    public float targetRangeMax;
}
