/*
 * Passes a SatelliteData reference, stored as given, to event handlers.
 */
using System;

namespace Velviza.Gps
{
    public class SatelliteEventArgs : EventArgs
    {
        public SatelliteData SatelliteData { get; private set; }

        public SatelliteEventArgs(SatelliteData satelliteData)
        {
            SatelliteData = satelliteData;
        }
    }
}
