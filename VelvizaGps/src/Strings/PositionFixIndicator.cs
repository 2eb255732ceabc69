/*
 * GGA fix quality; the numeric values equal the codes that GetPositionFixIndicator maps.
 */
namespace Velviza.Gps.Strings
{
    public enum PositionFixIndicator
    {
        FixUnavailable = 0,
        GpsSpsFix = 1,
        DifferentialFix = 2,
        DeadReckoningFix = 6,
        Unknown = 7
    }
}
