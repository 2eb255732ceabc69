using System;

namespace Velviza.Gps
{
	/// <summary>
	/// Holds data for the GpsData class' GpsData event handler.
	/// </summary>
	public sealed class GpsDataEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the string of GPS data.
		/// </summary>
		public string GpsString { get; private set; }

		/// <summary>
		/// Wraps one raw sentence from the receiver.
		/// </summary>
		public GpsDataEventArgs(string gpsString)
		{
			GpsString = gpsString;
		}
	}
}
