/*
 * Parse reads the checksum through StringParser before RemoveChecksum strips it and trims the
 * commas at both ends. It then splits the text on commas, fills the header properties and rebuilds
 * the satellite list from the remaining groups. Each accepted sentence clears the list first, so
 * the list holds only that message's satellites. A sentence with fewer than four fields leaves
 * every property and the list as they were.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Velviza.Gps.Strings
{
    /// <summary>
    /// Holds one GSV sentence, a header plus groups of four fields per satellite.
    /// </summary>
    public sealed class StringGsv : IStringParser
    {
        private readonly List<Satellite> _satellitesInView;
        private string _messageId;
        private int _numberOfMessages;
        private int _messageNumber;
        private int _numberOfSatellitesInView;
        private string _checksum;

        public StringGsv()
        {
            _satellitesInView = new List<Satellite>();
        }

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
        }

        public int NumberOfMessages
        {
            get { return _numberOfMessages; }
            private set { _numberOfMessages = value; }
        }

        public int MessageNumber
        {
            get { return _messageNumber; }
            private set { _messageNumber = value; }
        }

        public int NumberOfSatellitesInView
        {
            get { return _numberOfSatellitesInView; }
            private set { _numberOfSatellitesInView = value; }
        }

        public ReadOnlyCollection<Satellite> SatellitesInView
        {
            // A new wrapper is built on each call over the live list, so a view taken earlier
            // shows the contents set by the next Parse.
            get { return new ReadOnlyCollection<Satellite>(_satellitesInView); }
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

            // The four header fields are required. With fewer, nothing is set.
            if (splits.Length >= 4)
            {
                int numberOfSplits = splits.Length;
                MessageId = splits[0];
                NumberOfMessages = parser.GetInt(splits[1]);
                MessageNumber = parser.GetInt(splits[2]);
                // This is the header's total and is not checked against the list, which holds only
                // the satellites of this one message.
                NumberOfSatellitesInView = parser.GetInt(splits[3]);

                // Each satellite takes four fields, and a partial group is ignored. Example: 16
                // fields give 3 satellites; 18 fields give 3, with the last two dropped.
                int numberOfVehicles = (numberOfSplits - 4) / 4;
                int sp = 4;
                _satellitesInView.Clear();
                for (int v = 1; v <= numberOfVehicles; v++)
                {
                    // The index advances after each read, so the four reads take consecutive
                    // fields.
                    int vehicleId = parser.GetInt(splits[sp++]);
                    int elevation = parser.GetInt(splits[sp++]);
                    int azimuth = parser.GetInt(splits[sp++]);
                    // An empty SNR at the end is lost. RemoveChecksum trims trailing commas, so
                    // "$GPGSV,2,1,07,07,79,048,*hh" splits into 7 fields, and (7-4)/4 gives 0,
                    // which drops that satellite. An empty SNR earlier in the sentence reads as 0.
                    int snr = parser.GetInt(splits[sp++]);

                    var sat = new Satellite
                    {
                        Id = vehicleId,
                        Elevation = elevation,
                        Azimuth = azimuth,
                        SignalToNoiseRatio = snr,
                    };
                    _satellitesInView.Add(sat);
                }
            }
        }

        #endregion
    }
}
