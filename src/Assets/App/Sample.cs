using System.Collections.Generic;

namespace App
{
    // One timed sensor reading.
    internal class Sample<T>
    {
        internal float Time;

        internal T Value;
    }

    // The most recent samples, one second's worth at the given sample period.
    internal class SampleBuffer<T>
    {
        private Queue<T> samples = new Queue<T>();

        private int capacity;

        internal SampleBuffer(float sampleRate)
        {
            capacity = sampleRate > 0f ? System.Math.Max(1, (int)System.Math.Round(1f / sampleRate)) : 1;
        }

        internal int Count
        {
            get { return samples.Count; }
        }

        internal void Add(T sample)
        {
            samples.Enqueue(sample);
            while (samples.Count > capacity)
                samples.Dequeue();
        }
    }
}
