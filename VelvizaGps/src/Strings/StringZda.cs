namespace Velviza.Gps.Strings
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// Date and time
    /// </summary>
    // ReSharper restore InconsistentNaming
    public sealed class StringZda : IStringParser
    {
        public void Parse(string gpsString)
        {
        }
    }
}
