namespace App
{
    // Base of the extra data carried by sensors and room slots.
    internal class ExtraBase
    {
        /// <summary>
        /// Holds no state itself; it only gives the extras a common type.
        /// </summary>
        internal ExtraBase()
        {
        }
    }
}
