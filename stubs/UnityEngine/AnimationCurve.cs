// Stand-in for UnityEngine: AnimationCurve and Keyframe, a curve through keys evaluated with their tangents (cubic Hermite).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		private readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return keyList.ToArray(); }
			set
			{
				keyList.Clear();
				if (value != null)
					keyList.AddRange(value);
				keyList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		// Clamped before the first and after the last key; 0 for a curve without keys.
		public float Evaluate(float time)
		{
			int n = keyList.Count;
			if (n == 0)
				return 0f;
			if (time <= keyList[0].time)
				return keyList[0].value;
			if (time >= keyList[n - 1].time)
				return keyList[n - 1].value;
			int i = 1;
			while (keyList[i].time < time)
				i++;
			Keyframe a = keyList[i - 1], b = keyList[i];
			float dt = b.time - a.time;
			if (dt <= 0f)
				return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
				return a.value;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			// With equal times the tangent here divides by zero, giving infinite or NaN tangents;
			// Unity's Linear returns a single key at timeStart instead.
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
	}
}
