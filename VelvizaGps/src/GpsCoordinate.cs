using System;
using Velviza.Gps.Strings;

namespace Velviza.Gps
{
	/// <summary>
	/// A position in decimal degrees, south and west negative.
	/// </summary>
	public sealed class GpsCoordinate
	{
		/// <summary>
		/// Takes the position in decimal degrees.
		/// </summary>
		public GpsCoordinate(double latitude, double longitude)
		{
			LatitudeDecimal = latitude;
			LongitudeDecimal = longitude;
		}

		/// <summary>
		/// Takes the position as NMEA text, latitude "ddmm.mmmm" and longitude "dddmm.mmmm", with
		/// its hemispheres; "4807.038" N gives 48.1173.
		/// </summary>
		public GpsCoordinate(string latitude, string longitude, Direction northSouth, Direction eastWest, DateTime utcTime)
		{
			var parser = new StringParser();
			LatitudeDecimal = ToDecimalDegrees(parser.GetDouble(latitude), northSouth == Direction.South);
			LongitudeDecimal = ToDecimalDegrees(parser.GetDouble(longitude), eastWest == Direction.West);
			UtcTime = utcTime;
		}

		public double LatitudeDecimal { get; private set; }

		public double LongitudeDecimal { get; private set; }

		public DateTime UtcTime { get; private set; }

		/// <summary>
		/// Splits degrees times 100 plus minutes into decimal degrees.
		/// </summary>
		private static double ToDecimalDegrees(double degreesMinutes, bool isNegative)
		{
			double degrees = Math.Floor(degreesMinutes/100);
			double decimalDegrees = degrees + (degreesMinutes - degrees*100)/60;
			return isNegative ? -decimalDegrees : decimalDegrees;
		}
	}
}
