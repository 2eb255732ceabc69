/*
 * Mode letter of GSA: M manual, A automatic, anything else Unknown.
 */
namespace Velviza.Gps.Strings
{
    public enum Mode1
    {
        Manual,
        Automatic,
        Unknown
    }
}
