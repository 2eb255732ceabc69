/*
 * Holds the fields of one MSS sentence. Parse strips the checksum, and when at least five fields
 * remain it sets the id, signal strength, signal-to-noise ratio, beacon frequency and bit rate.
 * The channel is read only when exactly six fields are present. In every other case, fewer than
 * five included, the channel becomes -1 while the other properties keep their previous values.
 */
namespace Velviza.Gps.Strings
{
    public sealed class StringMss : IStringParser
    {
        private string _messageId;
        private int _signalStrength;
        private int _signalToNoiseRatio;
        private double _beaconFrequency;
        private int _beaconBitRate;
        private int _beaconChannel;
        private string _checksum;

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
        }

        public int SignalStrength
        {
            get { return _signalStrength; }
            private set { _signalStrength = value; }
        }

        public int SignalToNoiseRatio
        {
            get { return _signalToNoiseRatio; }
            private set { _signalToNoiseRatio = value; }
        }

        public double BeaconFrequency
        {
            get { return _beaconFrequency; }
            private set { _beaconFrequency = value; }
        }

        public int BeaconBitRate
        {
            get { return _beaconBitRate; }
            private set { _beaconBitRate = value; }
        }

        public int BeaconChannel
        {
            get { return _beaconChannel; }
            private set { _beaconChannel = value; }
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
            if (splits.Length >= 5)
            {
                MessageId = splits[0];
                SignalStrength = parser.GetInt(splits[1]);
                SignalToNoiseRatio = parser.GetInt(splits[2]);
                BeaconFrequency = parser.GetDouble(splits[3]);
                BeaconBitRate = parser.GetInt(splits[4]);
            }

            // The test is exactly six, not at least six, so a sentence with extra fields also gets
            // -1.
            if (splits.Length == 6)
            {
                BeaconChannel = parser.GetInt(splits[5]);
            }
            else
            {
                // Also reached when the channel field was empty and trimmed off the end by
                // RemoveChecksum.
                BeaconChannel = -1;
            }
        }
    }
}
