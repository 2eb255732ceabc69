/*
 * Contract for sentence classes that fill their properties from one raw sentence.
 */
namespace Velviza.Gps.Strings
{
    public interface IStringParser
    {
        void Parse(string gpsString);
    }
}
