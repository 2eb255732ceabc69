/*
 * Holds the fields of one GGA sentence and fills them in Parse. Parse reads the two-character
 * checksum off the end and strips it. It then splits on commas and converts each field by position
 * through a fresh StringParser. A field is assigned only when the split count reaches it, so a
 * short sentence leaves later properties at the values from the previous Parse on the same
 * instance, or at their defaults on first use. Latitude and longitude stay as raw text.
 */
using System;

namespace Velviza.Gps.Strings
{
    public class StringGga : IStringParser
    {
        private string _messageId;
        private DateTime _utcTime;
        private string _latitude;
        private Direction _northSouthIndicator;
        private string _longitude;
        private Direction _eastWestIndicator;
        private PositionFixIndicator _positionFixIndicator;
        private int _satelitesUsed;
        private double _hdop;
        private double _mslAltitude;
        private Unit _mslAltitudeUnits;
        private double _geoidSeparation;
        private Unit _geoidSeparationUnits;
        private double _ageOfDiffCorr;
        private int _diffRefStationId;
        private string _checksum;

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
        }

        public DateTime UtcTime
        {
            get { return _utcTime; }
            private set { _utcTime = value; }
        }

        public string Latitude
        {
            get { return _latitude; }
            private set { _latitude = value; }
        }

        public Direction NorthSouthIndicator
        {
            get { return _northSouthIndicator; }
            private set { _northSouthIndicator = value; }
        }

        public string Longitude
        {
            get { return _longitude; }
            private set { _longitude = value; }
        }

        public Direction EastWestIndicator
        {
            get { return _eastWestIndicator; }
            private set { _eastWestIndicator = value; }
        }

        public PositionFixIndicator PositionFixIndicator
        {
            get { return _positionFixIndicator; }
            private set { _positionFixIndicator = value; }
        }

        public int SatelitesUsed
        {
            get { return _satelitesUsed; }
            private set { _satelitesUsed = value; }
        }

        public double Hdop
        {
            get { return _hdop; }
            private set { _hdop = value; }
        }

        public double MslAltitude
        {
            get { return _mslAltitude; }
            private set { _mslAltitude = value; }
        }

        public Unit MslAltitudeUnits
        {
            get { return _mslAltitudeUnits; }
            private set { _mslAltitudeUnits = value; }
        }

        public double GeoidSeparation
        {
            get { return _geoidSeparation; }
            private set { _geoidSeparation = value; }
        }

        public Unit GeoidSeparationUnits
        {
            get { return _geoidSeparationUnits; }
            private set { _geoidSeparationUnits = value; }
        }

        public double AgeOfDiffCorr
        {
            get { return _ageOfDiffCorr; }
            private set { _ageOfDiffCorr = value; }
        }

        public int DiffRefStationId
        {
            get { return _diffRefStationId; }
            private set { _diffRefStationId = value; }
        }

        public string Checksum
        {
            get { return _checksum; }
            private set { _checksum = value; }
        }

        #region IStringParser Members

        /// <summary>
        /// Takes a whole sentence such as "$GPGGA,...*hh"; MessageId keeps the leading "$" because
        /// only commas are trimmed.
        /// </summary>
        public void Parse(string gpsString)
        {
            var parser = new StringParser();

            // The checksum has to be read before RemoveChecksum runs, because once "*hh" is gone
            // it cannot be found again.
            Checksum = parser.GetChecksum(gpsString);
            // RemoveChecksum also trims trailing commas. If the age and station fields are empty,
            // the count drops to 13 and those two properties keep their old values.
            gpsString = parser.RemoveChecksum(gpsString);

            string[] splits = gpsString.Split(',');

            int numberOfSplits = splits.Length;

            // Always true, since Split returns at least one element; an input with no commas sets
            // only MessageId.
            if (numberOfSplits >= 1)
            {
                MessageId = splits[0];
            }

            if (numberOfSplits >= 2)
            {
                UtcTime = parser.GetUtcTime(splits[1]);
            }

            if (numberOfSplits >= 3)
            {
                // Stored as the raw text; no degree conversion, and no sign from the N/S letter,
                // is applied.
                Latitude = splits[2];
            }

            if (numberOfSplits >= 4)
            {
                NorthSouthIndicator = parser.GetDirection(splits[3]);
            }

            if (numberOfSplits >= 5)
            {
                Longitude = splits[4];
            }

            if (numberOfSplits >= 6)
            {
                EastWestIndicator = parser.GetDirection(splits[5]);
            }

            if (numberOfSplits >= 7)
            {
                // An empty or unparseable field reads as 0 and so becomes FixUnavailable; codes
                // other than 0, 1, 2 and 6 become Unknown.
                PositionFixIndicator = parser.GetPositionFixIndicator(splits[6]);
            }

            if (numberOfSplits >= 8)
            {
                // GetInt turns an empty or non-numeric field into 0, so a count of 0 also results
                // from a missing value.
                SatelitesUsed = parser.GetInt(splits[7]);
            }

            if (numberOfSplits >= 9)
            {
                Hdop = parser.GetDouble(splits[8]);
            }

            if (numberOfSplits >= 10)
            {
                MslAltitude = parser.GetDouble(splits[9]);
            }

            if (numberOfSplits >= 11)
            {
                // The unit letter match is case-sensitive: "M" gives Meters, "m" gives Unknown.
                MslAltitudeUnits = parser.GetUnit(splits[10]);
            }

            if (numberOfSplits >= 12)
            {
                GeoidSeparation = parser.GetDouble(splits[11]);
            }

            if (numberOfSplits >= 13)
            {
                GeoidSeparationUnits = parser.GetUnit(splits[12]);
            }

            if (numberOfSplits >= 14)
            {
                AgeOfDiffCorr = parser.GetDouble(splits[13]);
            }

            if (numberOfSplits >= 15)
            {
                DiffRefStationId = parser.GetInt(splits[14]);
            }
        }

        #endregion
    }
}
