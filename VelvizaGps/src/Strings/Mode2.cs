namespace Velviza.Gps.Strings
{
    /// <summary>
    /// GSA fix dimension; the numeric values equal the sentence digits 1 to 3.
    /// </summary>
    public enum Mode2
    {
        NotAvailable = 1,
        TwoDimensional = 2,
        ThreeDimensional = 3,
        Unknown = 4
    }
}
