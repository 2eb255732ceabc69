/*
 * Compass letter of a coordinate field; Unknown covers any other letter.
 */
namespace Velviza.Gps.Strings
{
    public enum Direction
    {
        North,
        East,
        South,
        West,
        Unknown
    }
}
