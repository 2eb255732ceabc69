/*
 * Mode letter of GLL, RMC and VTG: A, D, E, else Unknown.
 */
namespace Velviza.Gps.Strings
{
    public enum Mode
    {
        Autonomous,
        Dgps,
        Dr,
        Unknown
    }
}
