/*
 * Holds one GSA sentence: selection mode, fix dimension, up to twelve satellite slots and three
 * dilution values. Parse acts only on a sentence that splits into exactly 18 fields after the
 * checksum is removed. Any other count leaves every property as it was, the satellite list
 * included. Each non-zero slot becomes a Satellite whose Channel is its 1-based slot number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Velviza.Gps.Strings
{
    public sealed class StringGsa : IStringParser
    {
        /// <summary>
        /// Reused by every accepted Parse, which clears it first; its capacity of 12 matches the
        /// slot count.
        /// </summary>
        private readonly List<Satellite> _satellitesInUse;
        private string _messageId;
        private Mode1 _mode1;
        private Mode2 _mode2;
        private double _pdop;
        private double _hdop;
        private double _vdop;
        private string _checksum;

        public StringGsa()
        {
            _satellitesInUse = new List<Satellite>(12);
        }

        public string MessageId
        {
            get { return _messageId; }
            private set { _messageId = value; }
        }

        public Mode1 Mode1
        {
            get { return _mode1; }
            private set { _mode1 = value; }
        }

        public Mode2 Mode2
        {
            get { return _mode2; }
            private set { _mode2 = value; }
        }

        public ReadOnlyCollection<Satellite> SatellitesInUse
        {
            // Each call returns a new read-only wrapper over the live list, not a copy, so a held
            // collection reflects later Parse calls.
            get { return new ReadOnlyCollection<Satellite>(_satellitesInUse); }
        }

        public double Pdop
        {
            get { return _pdop; }
            private set { _pdop = value; }
        }

        public double Hdop
        {
            get { return _hdop; }
            private set { _hdop = value; }
        }

        public double Vdop
        {
            get { return _vdop; }
            private set { _vdop = value; }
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

            // RemoveChecksum trims trailing empty fields, so a sentence whose last dilution fields
            // are empty falls short of 18 and is ignored.
            if (splits.Length == 18)
            {
                MessageId = splits[0];
                Mode1 = parser.GetMode1(splits[1]);
                Mode2 = parser.GetMode2(splits[2]);

                // Get satellites in use
                _satellitesInUse.Clear();
                for (int i = 0; i < 12; i++)
                {
                    // The slots are fields 3 to 14; an empty or non-numeric slot reads as 0 and is
                    // skipped.
                    int vehicle = parser.GetInt(splits[3 + i]);
                    if (vehicle != 0)
                    {
                        // Example: "07" in the first slot gives Id 7, Channel 1; skipped slots
                        // leave gaps in the channel numbers.
                        Satellite sat = new Satellite
                        {
                            Id = vehicle,
                            Channel = i + 1,
                        };
                        _satellitesInUse.Add(sat);
                    }
                }

                Pdop = parser.GetDouble(splits[15]);
                Hdop = parser.GetDouble(splits[16]);
                Vdop = parser.GetDouble(splits[17]);
            }
        }

        #endregion
    }
}
