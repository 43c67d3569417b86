/*
 * Two enums: sensor mode (Default, Fixed) and sensor rate (Normal only).
 */
namespace App
{
    internal enum SensorMode
    {
        Default,
        Fixed,
    }

    internal enum SensorRate
    {
        Normal,
    }
}
