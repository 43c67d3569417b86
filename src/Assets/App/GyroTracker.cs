/*
 * Holds gyro tracking state: a history buffer of sample arrays, four Axis objects, logs of
 * per-sample float arrays, and the current rotation. The constructor switches on Unity's gyroscope
 * and sizes both SampleBuffers from the sample rate. The properties hand out the live buffers,
 * logs and axes rather than copies, so callers change the tracker's own state through them.
 * LeadingAxisX and LeadingAxisY choose among the x, y and z axes by speed and by idle size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    internal class GyroTracker
    {
        private SampleBuffer<Sample<GyroSample[]>> sampleHistory;

        private SampleBuffer<Sample<Vector3>> HHeldState;

        protected float[] accumulator;

        protected float smoothingFactor;

        protected LinkedList<Sample<float[]>> orientationLog;

        protected LinkedList<Sample<float[]>> rateLog;

        protected Axis[] axes;

        private Axis xAxis;

        private Axis yAxis;

        private Axis zAxis;

        private Axis wAxis;

        private Vector3 InitVector;

        private Vector3 InitVector2;

        private int Counter;

        protected Quaternion currentRotation;

        private float HumanFilter;

        private float SrosStabilityFactor;

        private bool GameplayIsOnWait;

        protected float sampleRate;

        protected GyroFilter filter;

        internal GyroTracker(float sampleRate)
        {
            smoothingFactor = 0.3f;
            currentRotation = Quaternion.identity;
            SrosStabilityFactor = 1f;
            // Must be assigned before the SampleBuffers below, since they are sized from
            // SampleRate, which reads this field.
            this.sampleRate = sampleRate;
            accumulator = new float[4];
            // Enables Unity's device gyroscope globally as a side effect of construction.
            Input.gyro.enabled = true;
            InitVector = Vector3.zero;
            xAxis = new Axis();
            yAxis = new Axis();
            zAxis = new Axis();
            wAxis = new Axis();
            // The array holds the same Axis objects as the named fields, so a change made through
            // either is seen by both.
            axes = new Axis[] {xAxis, yAxis, zAxis, wAxis};
            sampleHistory = new SampleBuffer<Sample<GyroSample[]>>(SampleRate);
            HHeldState = new SampleBuffer<Sample<Vector3>>(SampleRate);
            orientationLog = new LinkedList<Sample<float[]>>();
            rateLog = new LinkedList<Sample<float[]>>();
            currentRotation = Quaternion.identity;
        }

        internal SampleBuffer<Sample<GyroSample[]>> SampleHistory
        {
            get { return sampleHistory; }
        }

        internal float[] Accumulator
        {
            get { return accumulator; }
        }

        internal LinkedList<Sample<float[]>> RateLog
        {
            get { return rateLog; }
        }

        internal Axis XAxis
        {
            get { return xAxis; }
        }

        internal Axis YAxis
        {
            get { return yAxis; }
        }

        internal Axis ZAxis
        {
            get { return zAxis; }
        }

        internal Axis WAxis
        {
            get { return wAxis; }
        }

        internal Quaternion CurrentRotation
        {
            get { return currentRotation; }
        }

        internal float SampleRate
        {
            get { return sampleRate; }
        }

        internal Axis LeadingAxisX
        {
            get
            {
                // Returns the x, y or z axis with the greatest getSpeed; wAxis is never
                // considered. Strict comparisons keep the earlier axis on ties: speeds 2, 5, 5
                // give yAxis.
                Axis result = xAxis;
                if (result.getSpeed < yAxis.getSpeed)
                {
                    result = yAxis;
                }
                if (result.getSpeed < zAxis.getSpeed)
                {
                    result = zAxis;
                }

                return result;
            }
        }

        internal Axis LeadingAxisY
        {
            get
            {
                // Same selection using getIdleSize; with sizes 3, 3, 1 xAxis is kept.
                Axis result = xAxis;
                if (result.getIdleSize < yAxis.getIdleSize)
                {
                    result = yAxis;
                }
                if (result.getIdleSize < zAxis.getIdleSize)
                {
                    result = zAxis;
                }

                return result;
            }
        }

        internal int SampleCount
        {
            get { return sampleHistory.Count; }
        }
    }
}
