namespace App
{
    // One gyro axis: how fast it turns and how long it has stayed still.
    internal class Axis
    {
        private const float IdleSpeed = 0.05f;

        private float speed;

        private float idleSize;

        internal Axis()
        {
        }

        internal float getSpeed
        {
            get { return speed; }
        }

        internal float getIdleSize
        {
            get { return idleSize; }
        }

        internal void AddSample(float rate, float deltaTime)
        {
            speed = System.Math.Abs(rate);
            idleSize = speed < IdleSpeed ? idleSize + deltaTime : 0f;
        }
    }
}
