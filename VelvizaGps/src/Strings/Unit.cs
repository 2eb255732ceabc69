/*
 * Altitude unit letter of GGA: M meters, F feet, else Unknown.
 */
namespace Velviza.Gps.Strings
{
    public enum Unit
    {
        Feet,
        Meters,
        Unknown
    }
}
