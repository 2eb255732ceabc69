/*
 * Holds the fields of one GLL sentence. Parse strips the checksum, splits on commas and sets each
 * property only when the split count reaches its position. Missing trailing fields therefore keep
 * their values from an earlier Parse on the same instance.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringGll : IStringParser
    {
        private string _messageId;
        private string _latitude;
        private Direction _northSouthIndicator;
        private string _longitude;
        private Direction _eastWestIndicator;
        private DateTime _utcTime;
        private Status _status;
        private Mode _mode;
        private string _checksum;

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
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

        public DateTime UtcTime
        {
            get { return _utcTime; }
            private set { _utcTime = value; }
        }

        public Status Status
        {
            get { return _status; }
            private set { _status = value; }
        }

        public Mode Mode
        {
            get { return _mode; }
            private set { _mode = value; }
        }

        public string Checksum
        {
            get { return _checksum; }
            private set { _checksum = value; }
        }

        #region IStringParser Members

        /// <summary>
        /// The field order differs from GGA: position comes first, then the time at index 5, then
        /// status and mode.
        /// </summary>
        public void Parse(string gpsString)
        {
            var parser = new StringParser();

            Checksum = parser.GetChecksum(gpsString);
            gpsString = parser.RemoveChecksum(gpsString);

            string[] splits = gpsString.Split(',');

            int numberOfSplits = splits.Length;

            // Always true, since Split yields at least one element.
            if (numberOfSplits >= 1)
            {
                MessageId = splits[0];
            }

            if (numberOfSplits >= 2)
            {
                Latitude = splits[1];
            }

            if (numberOfSplits >= 3)
            {
                NorthSouthIndicator = parser.GetDirection(splits[2]);
            }

            if (numberOfSplits >= 4)
            {
                Longitude = splits[3];
            }

            if (numberOfSplits >= 5)
            {
                EastWestIndicator = parser.GetDirection(splits[4]);
            }

            if (numberOfSplits >= 6)
            {
                // Time of day only; the date part comes from the local clock in GetUtcTime.
                UtcTime = parser.GetUtcTime(splits[5]);
            }

            if (numberOfSplits >= 7)
            {
                // The letter match is case-sensitive: "A" is Valid, "V" is Invalid, and anything
                // else, an empty field included, is Unknown.
                Status = parser.GetStatus(splits[6]);
            }

            if (numberOfSplits >= 8)
            {
                // A sentence without the mode field, or with it empty and trimmed off the end,
                // leaves Mode at its prior value rather than Unknown.
                Mode = parser.GetMode(splits[7]);
            }
        }

        #endregion
    }
}
