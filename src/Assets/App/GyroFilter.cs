namespace App
{
    // Filter settings of a GyroTracker.
    internal class GyroFilter
    {
    }
}
