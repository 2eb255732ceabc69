/*
 * Computes the NMEA checksum of a sentence and compares it with the two characters after its '*'.
 * The checksum is the XOR of every character up to the first '*', skipping each '$', written as
 * two upper-case hex digits; "$AB*03" computes "03".
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringVerifier
    {
        public string CalculateStringCheckSum(string gpsString)
        {
            int checkSum = 0;

            foreach (char c in gpsString)
            {
                if (c == '$')
                {
                    continue;
                }

                if (c == '*')
                {
                    break;
                }

                if (checkSum == 0)
                {
                    // Gives the same result as XOR with 0; Convert.ToByte throws for a character
                    // above 255.
                    checkSum = Convert.ToByte(c);
                }
                else
                {
                    checkSum = checkSum ^ Convert.ToByte(c);
                }
            }

            string hex = checkSum.ToString("X2");
            return hex;
        }

        public bool IsGpsStringValid(string gpsString)
        {
            var parser = new StringParser();
            string gpsChecksum = parser.GetChecksum(gpsString);
            string calculatedChecksum = CalculateStringCheckSum(gpsString);
            // The comparison is case-sensitive: a lower-case "4a" never equals the computed "4A".
            // A sentence without a two-character checksum always fails.
            return gpsChecksum == calculatedChecksum;
        }
    }
}
