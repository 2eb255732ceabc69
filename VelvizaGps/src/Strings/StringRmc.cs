/*
 * Holds the fields of one RMC sentence. Parse strips the checksum and acts only when at least ten
 * fields remain; with fewer, every property keeps its earlier value. In an accepted sentence the
 * ten leading fields are set together, and the two optional trailing ones fall back to defaults.
 * UtcTime and Date are separate: UtcTime takes its date part from the local clock, while Date
 * holds the sentence's own ddmmyy field.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringRmc : IStringParser
    {
        private string _messageId;
        private DateTime _utcTime;
        private Status _status;
        private string _latitude;
        private Direction _northSouthIndicator;
        private string _longitude;
        private Direction _eastWestIndicator;
        private double _speedOverGround;
        private double _courseOverGround;
        private DateTime _date;
        private double _magneticVariation;
        private Mode _mode;
        private string _checksum;
        #region IStringParser Members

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

        public Status Status
        {
            get { return _status; }
            private set { _status = value; }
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

        public double SpeedOverGround
        {
            get { return _speedOverGround; }
            private set { _speedOverGround = value; }
        }

        public double CourseOverGround
        {
            get { return _courseOverGround; }
            private set { _courseOverGround = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            private set { _date = value; }
        }

        public double MagneticVariation
        {
            get { return _magneticVariation; }
            private set { _magneticVariation = value; }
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

        public void Parse(string gpsString)
        {
            var parser = new StringParser();

            Checksum = parser.GetChecksum(gpsString);
            gpsString = parser.RemoveChecksum(gpsString);

            string[] splits = gpsString.Split(',');

            // Ten fields reach the date. Trailing empty fields are trimmed first, so a sentence
            // that ends with an empty date falls below ten and is ignored.
            if (splits.Length >= 10)
            {
                MessageId = splits[0];
                UtcTime = parser.GetUtcTime(splits[1]);
                // Status and the direction letters are matched case-sensitively; latitude and
                // longitude stay as raw text.
                Status = parser.GetStatus(splits[2]);
                Latitude = splits[3];
                NorthSouthIndicator = parser.GetDirection(splits[4]);
                Longitude = splits[5];
                EastWestIndicator = parser.GetDirection(splits[6]);
                SpeedOverGround = parser.GetDouble(splits[7]);
                CourseOverGround = parser.GetDouble(splits[8]);
                // A six-character field that is not a valid ddmmyy throws out of Parse; any other
                // length gives default(DateTime).
                Date = parser.GetDate(splits[9]);
                // Optional trailing fields default to 0 and Mode.Unknown when absent, including
                // when trimmed as empty. Field 11 is the E/W of the variation, field 12 the mode.
                MagneticVariation = splits.Length >= 11 ? parser.GetDouble(splits[10]) : 0d;
                Mode = splits.Length >= 13 ? parser.GetMode(splits[12]) : Mode.Unknown;
            }
        }

        #endregion
    }
}
