/*
 * Sentence kinds that GetStringType recognizes from the leading token, else Unknown.
 */
namespace Velviza.Gps.Strings
{
    public enum GpsString
    {
        Gga,
        Gll,
        Gsa,
        Gsv,
        Mss,
        Rmc,
        Vtg,
        Zda,
        Psrf150,
        Unknown
    }
}
