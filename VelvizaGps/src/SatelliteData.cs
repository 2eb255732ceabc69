/*
 * Collects the state of the satellites for one update: a fixed list of Satellite objects plus the
 * channel table from which the in-use count is derived. Index 0 of Satellites holds null, so Ids 1
 * to 32 sit at the index equal to their Id. The WAAS and EGNOS satellites 48, 51, 33, 37 and 39
 * follow at indices 33 to 37, where index and Id no longer match.
 */
using System.Collections.ObjectModel;
using System.Text;

namespace Velviza.Gps
{
    /// <summary>
    /// Packet of Satellite data.
    /// </summary>
    public sealed class SatelliteData
    {
        public SatelliteData()
        {
            // PRN numbers go from 1 t0 32 but some signals have larger ids.
            Satellites = new Collection<Satellite> { null }; // Index 0 isn't used.
            
            // Create satellites.
            for (int i = 1; i <= 32; i++)
            {
                Satellites.Add(new Satellite { Id = i });
            }
            Satellites.Add(new Satellite { Id = 48 }); // WAAS
            Satellites.Add(new Satellite { Id = 51 }); // WAAS
            Satellites.Add(new Satellite { Id = 33 }); // EGNOS
            Satellites.Add(new Satellite { Id = 37 }); // EGNOS
            Satellites.Add(new Satellite { Id = 39 }); // EGNOS
            

            // Create channel indexes.
            ChannelIndexes = new int[13];
            for (var i = 0; i < 13; i++)
            {
                ChannelIndexes[i] = 0;
            }
        }

        public int NumberOfSatellitesInView { get; set; }

        public int NumberOfSatellitesInUse
        {
            get
            {
                // Derived on each read rather than stored: entries of 0, 5, 12, then zeros give 2.
                var numberInUse = 0;
                int numberOfChannels = ChannelIndexes.Length;
                for (int i = 0; i < numberOfChannels; i++)
                {
                    if (ChannelIndexes[i] != 0)
                    {
                        numberInUse++;
                    }
                }
                return numberInUse;
            }
        }

        /// <summary>
        /// Set by the caller; unlike the in-use total, it is not derived from ChannelIndexes.
        /// </summary>
        public int NumberOfWAASSatellitesInUse { get; set; }

        public int NumberOfEGNOSSatellitesInUse { get; set; }

        public Collection<Satellite> Satellites { get; private set; }

        public int[] ChannelIndexes { get; private set; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Satellites In View: " + NumberOfSatellitesInView).Append("\r\n");
            stringBuilder.Append("Satellites In Use: " + NumberOfSatellitesInUse).Append("\r\n");
            stringBuilder.Append("WAAS Satellites In Use: " + NumberOfWAASSatellitesInUse).Append("\r\n");
            stringBuilder.Append("EGNOS Satellites In Use: " + NumberOfEGNOSSatellitesInUse).Append("\r\n");

            stringBuilder.Append("Channel Indexes:").Append("\r\n");
            for (var i = 0; i < ChannelIndexes.Length; i++)
            {
                stringBuilder.Append(i + ": " + ChannelIndexes[i] + " ");
            }
            stringBuilder.Append("\r\n");
            stringBuilder.Append("Satellites:").Append("\r\n");
            foreach (var satellite in Satellites)
            {
                // Skips the null placeholder at index 0.
                if (satellite != null)
                {
                    stringBuilder.Append(satellite.ToString()).Append("\r\n");
                }
            }

            return stringBuilder.ToString();
        }
    }
}
