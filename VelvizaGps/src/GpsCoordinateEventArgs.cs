using System;

namespace Velviza.Gps
{
	/// <summary>
	/// Holds data for the GpsData class' CoordinateOutput event handler.
	/// </summary>
	public sealed class GpsCoordinateEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the coordinate of the fix, or null when there is no fix.
		/// </summary>
		public GpsCoordinate GpsCoordinate { get; private set; }

		/// <summary>
		/// Wraps one coordinate from the receiver.
		/// </summary>
		public GpsCoordinateEventArgs(GpsCoordinate gpsCoordinate)
		{
			GpsCoordinate = gpsCoordinate;
		}
	}
}
