/*
 * Converts the raw comma-separated fields of sentences into typed values, and finds, strips and
 * classifies whole sentences. The sentence classes create one instance per Parse. They read the
 * checksum with GetChecksum before removing it with RemoveChecksum, then pass each field to a
 * converter by position. Letter converters match exactly and case-sensitively, returning an
 * Unknown member for anything else, null included. GetInt and GetDouble turn empty or malformed
 * text into 0, while GetDate lets parse errors propagate.
 */
using System;
using System.Globalization;

namespace Velviza.Gps.Strings
{
    public class StringParser
    {
        /// <summary>
        /// Takes "hhmmss" with an optional fraction, e.g. "123519.050" gives 12:35:19 and 50 ms.
        /// The date is today's local date. A first part that is not six characters gives 00:00:00.
        /// Only FormatException is caught, so out-of-range hours throw from the DateTime
        /// constructor. The fraction is read to the millisecond, so "123519.25" gives 250 ms.
        /// </summary>
        public DateTime GetUtcTime(string timeString)
        {
            DateTime now = DateTime.Now;
            int h = 0;
            int m = 0;
            int s = 0;

            string[] splits = timeString.Split('.');
            if ((splits.Length >= 1) && (splits[0].Length == 6))
            {
                try
                {
                    // The three parts parse in turn, so a failure keeps those already read:
                    // "12ab19" gives hour 12, with minute and second 0.
                    h = int.Parse(splits[0].Substring(0, 2));
                    m = int.Parse(splits[0].Substring(2, 2));
                    s = int.Parse(splits[0].Substring(4, 2));
                }
                catch (FormatException)
                {
                }
            }

            int ms = 0;
            if (splits.Length >= 2)
            {
                try
                {
                    // Longer fractions are cut to three digits, so ".1234" gives 123 ms; an empty
                    // fraction after the dot gives 0.
                    ms = int.Parse(splits[1].PadRight(3, '0').Substring(0, 3));
                }
                catch (FormatException)
                {
                }
            }

            var time = new DateTime(now.Year, now.Month, now.Day, h, m, s, ms);
            return time;
        }

        /// <summary>
        /// Reads "ddmmyy" into a date at midnight. Two-digit years from 41 to 99 get 1900 added,
        /// and years from 0 to 40 get 2000. Text of another length gives default(DateTime).
        /// Non-digits, or an impossible day or month, throw, since nothing is caught here.
        /// </summary>
        public DateTime GetDate(string dateString)
        {
            if (dateString.Length == 6)
            {
                int d = int.Parse(dateString.Substring(0, 2));
                int m = int.Parse(dateString.Substring(2, 2));
                int y = int.Parse(dateString.Substring(4, 2));
                if (y > 40)
                {
                    y += 1900;
                }
                else
                {
                    y += 2000;
                }
                return new DateTime(y, m, d);
            }
            return new DateTime();
        }

        /// <summary>
        /// Single-letter exact match; lower-case or null input gives Unknown.
        /// </summary>
        public Direction GetDirection(string directionString)
        {
            if ("N".Equals(directionString))
            {
                return Direction.North;
            }

            if ("E".Equals(directionString))
            {
                return Direction.East;
            }

            if ("S".Equals(directionString))
            {
                return Direction.South;
            }

            if ("W".Equals(directionString))
            {
                return Direction.West;
            }

            return Direction.Unknown;
        }

        public PositionFixIndicator GetPositionFixIndicator(string fixIndicatorString)
        {
            // Goes through GetInt, so an empty field counts as code 0 and maps to FixUnavailable
            // rather than Unknown.
            int fi = GetInt(fixIndicatorString);
            if (0.Equals(fi))
            {
                return PositionFixIndicator.FixUnavailable;
            }

            if (1.Equals(fi))
            {
                return PositionFixIndicator.GpsSpsFix;
            }

            if (2.Equals(fi))
            {
                return PositionFixIndicator.DifferentialFix;
            }

            if (6.Equals(fi))
            {
                return PositionFixIndicator.DeadReckoningFix;
            }

            return PositionFixIndicator.Unknown;
        }

        public Unit GetUnit(string unitString)
        {
            if ("M".Equals(unitString))
            {
                return Unit.Meters;
            }

            if ("F".Equals(unitString))
            {
                return Unit.Feet;
            }

            return Unit.Unknown;
        }

        public double GetDouble(string doubleString)
        {
            double d = 0;
            if (!string.IsNullOrEmpty(doubleString))
            {
                try
                {
                    // The invariant culture fixes '.' as the decimal separator even where the
                    // device culture uses ','; null, empty or malformed text gives 0.
                    d = double.Parse(doubleString, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
            }

            return d;
        }

        public int GetInt(string integerString)
        {
            int i = 0;
            if (!string.IsNullOrEmpty(integerString))
            {
                try
                {
                    // Parsed with the current culture. Only FormatException is caught, so a value
                    // beyond the int range throws OverflowException.
                    i = int.Parse(integerString);
                }
                catch (FormatException)
                {
                }
            }

            return i;
        }

        /// <summary>
        /// Used for the status field of GLL and RMC.
        /// </summary>
        public Status GetStatus(string statusString)
        {
            if ("A".Equals(statusString))
            {
                return Status.Valid;
            }

            if ("V".Equals(statusString))
            {
                return Status.Invalid;
            }

            return Status.Unknown;
        }

        public Mode GetMode(string modeString)
        {
            if ("A".Equals(modeString))
            {
                return Mode.Autonomous;
            }

            if ("D".Equals(modeString))
            {
                return Mode.Dgps;
            }

            if ("E".Equals(modeString))
            {
                return Mode.Dr;
            }

            return Mode.Unknown;
        }

        /// <summary>
        /// Returns the text after the first '*' only when it is exactly two characters. "...*47"
        /// gives "47", while "...*47\r\n" or a sentence with no '*' gives an empty string.
        /// </summary>
        public string GetChecksum(string gpsString)
        {
            int index = gpsString.IndexOf("*");
            if (index == -1)
            {
                return string.Empty;
            }

            index++;
            string checksumString = gpsString.Substring(index);
            if (checksumString.Length != 2)
            {
                return string.Empty;
            }

            return checksumString;
        }

        public string RemoveChecksum(string gpsString)
        {
            string checksum = GetChecksum(gpsString);
            // With a found checksum this deletes "*hh". With an empty one the pattern is just "*",
            // so every '*' is removed and any characters after it stay.
            string g = gpsString.Replace(string.Format("*{0}", checksum), string.Empty);
            // Trimming commas from both ends drops empty trailing fields, which lowers the field
            // count that the sentence classes test.
            return g.Trim(new[] { ',' });
        }

        public Mode1 GetMode1(string mode1String)
        {
            if ("A".Equals(mode1String))
            {
                return Mode1.Automatic;
            }

            if ("M".Equals(mode1String))
            {
                return Mode1.Manual;
            }

            return Mode1.Unknown;
        }

        /// <summary>
        /// Compares the digit as text, so "03" or " 3" gives Unknown.
        /// </summary>
        public Mode2 GetMode2(string mode2String)
        {
            if ("1".Equals(mode2String))
            {
                return Mode2.NotAvailable;
            }

            if ("2".Equals(mode2String))
            {
                return Mode2.TwoDimensional;
            }

            if ("3".Equals(mode2String))
            {
                return Mode2.ThreeDimensional;
            }

            return Mode2.Unknown;
        }

        public GpsString GetStringType(string gpsString)
        {
            // The token is everything before the first comma; text without any comma is Unknown.
            int index = gpsString.IndexOf(',');
            if (index == -1)
            {
                return GpsString.Unknown;
            }

            // Upper-casing makes the match case-insensitive, so "$gprmc" is Rmc. Only the "$GP"
            // prefix and "$PSRF150" are listed; other prefixes give Unknown.
            string gpsToken = gpsString.Substring(0, index).ToUpper(CultureInfo.InvariantCulture);

            switch (gpsToken)
            {
                case "$GPGGA":
                    return GpsString.Gga;
                case "$GPGLL":
                    return GpsString.Gll;
                case "$GPGSA":
                    return GpsString.Gsa;
                case "$GPGSV":
                    return GpsString.Gsv;
                case "$GPMSS":
                    return GpsString.Mss;
                case "$GPRMC":
                    return GpsString.Rmc;
                case "$GPVTG":
                    return GpsString.Vtg;
                case "$GPZDA":
                    return GpsString.Zda;
                case "$PSRF150":
                    return GpsString.Psrf150;
                default:
                    return GpsString.Unknown;
            }
        }
    }
}
