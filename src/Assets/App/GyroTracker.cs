using System.Collections.Generic;
using UnityEngine;

namespace App
{
    internal class GyroTracker
    {
        private SampleBuffer<Sample<GyroSample[]>> GyroRotationAmount;

        private SampleBuffer<Sample<Vector3>> HHeldState;

        protected float[] accumulator;

        protected float smoothingFactor;

        protected LinkedList<Sample<float[]>> orientationLog;

        protected LinkedList<Sample<float[]>> rateLog;

        protected Axis[] axes;

        private Axis mCMStationary;

        private Axis mCMHalt;

        private Axis mCMPhoneUp;

        private Axis mCMGen;

        private Vector3 InitVector;

        private Vector3 InitVector2;

        private int Counter2;

        protected Quaternion currentRotation;

        private float HumanFilter;

        private float SrosStabilityFactor;

        private bool GameplayIsOnWait;

        protected float sampleRate;

        protected GyroFilter filter;

        internal GyroTracker(float whateverDT)
        {
            smoothingFactor = 0.3f;
            currentRotation = Quaternion.identity;
            SrosStabilityFactor = 1f;
            sampleRate = whateverDT;
            accumulator = new float[4];
            Input.gyro.enabled = true;
            InitVector = Vector3.zero;
            mCMStationary = new Axis();
            mCMHalt = new Axis();
            mCMPhoneUp = new Axis();
            mCMGen = new Axis();
            axes = new Axis[] {mCMStationary, mCMHalt, mCMPhoneUp, mCMGen};
            GyroRotationAmount = new SampleBuffer<Sample<GyroSample[]>>(SampleRate);
            HHeldState = new SampleBuffer<Sample<Vector3>>(SampleRate);
            orientationLog = new LinkedList<Sample<float[]>>();
            rateLog = new LinkedList<Sample<float[]>>();
            currentRotation = Quaternion.identity;
        }

        internal SampleBuffer<Sample<GyroSample[]>> SampleHistory
        {
            get { return GyroRotationAmount; }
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
            get { return mCMStationary; }
        }

        internal Axis YAxis
        {
            get { return mCMHalt; }
        }

        internal Axis ZAxis
        {
            get { return mCMPhoneUp; }
        }

        internal Axis WAxis
        {
            get { return mCMGen; }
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
                Axis result = mCMStationary;
                if (result.getSpeed < mCMHalt.getSpeed)
                {
                    result = mCMHalt;
                }
                if (result.getSpeed < mCMPhoneUp.getSpeed)
                {
                    result = mCMPhoneUp;
                }

                return result;
            }
        }

        internal Axis LeadingAxisY
        {
            get
            {
                Axis result = mCMStationary;
                if (result.getIdleSize < mCMHalt.getIdleSize)
                {
                    result = mCMHalt;
                }
                if (result.getIdleSize < mCMPhoneUp.getIdleSize)
                {
                    result = mCMPhoneUp;
                }

                return result;
            }
        }

        internal int SampleCount
        {
            get { return GyroRotationAmount.Count; }
        }
    }
}
