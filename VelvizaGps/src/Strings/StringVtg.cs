/*
 * Holds the fields of one VTG sentence. Parse strips the checksum and acts only when at least nine
 * fields remain. It takes the values at indexes 1, 3, 5 and 7 and skips the unit letter after
 * each. Mode comes from index 9 when present and is otherwise reset to Unknown.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringVtg : IStringParser
    {
        private string _messageId;
        private double _trueCourse;
        private double _magneticCourse;
        private double _nauticalSpeed;
        private double _metricSpeed;
        private Mode _mode;
        private string _checksum;

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
        }

        public double TrueCourse
        {
            get { return _trueCourse; }
            private set { _trueCourse = value; }
        }

        public double MagneticCourse
        {
            get { return _magneticCourse; }
            private set { _magneticCourse = value; }
        }

        public double NauticalSpeed
        {
            get { return _nauticalSpeed; }
            private set { _nauticalSpeed = value; }
        }

        public double MetricSpeed
        {
            get { return _metricSpeed; }
            private set { _metricSpeed = value; }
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

        public void Parse(string gpsString)
        {
            var parser = new StringParser();

            Checksum = parser.GetChecksum(gpsString);
            gpsString = parser.RemoveChecksum(gpsString);

            string[] splits = gpsString.Split(',');

            // The unit letters are never read. An empty final unit field is trimmed away, though,
            // and drops the count below nine.
            if (splits.Length >= 9)
            {
                MessageId = splits[0];
                TrueCourse = parser.GetDouble(splits[1]);
                MagneticCourse = parser.GetDouble(splits[3]);
                NauticalSpeed = parser.GetDouble(splits[5]);
                MetricSpeed = parser.GetDouble(splits[7]);
                // A sentence without the mode field, such as
                // "$GPVTG,054.7,T,034.4,M,005.5,N,010.2,K", splits into nine parts and gets
                // Unknown.
                Mode = splits.Length >= 10 ? parser.GetMode(splits[9]) : Mode.Unknown;
            }
        }

        #endregion
    }
}
