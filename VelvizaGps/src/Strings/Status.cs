/*
 * Status letter: A maps to Valid, V to Invalid, anything else Unknown.
 */
namespace Velviza.Gps.Strings
{
    public enum Status
    {
        Valid,
        Invalid,
        Unknown
    }
}
