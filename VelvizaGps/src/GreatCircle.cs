using System;

namespace Velviza.Gps
{
	/// <summary>
	/// Contains methods for calculating straight line distances between two spherical points. 
	/// </summary>
	/// <remarks>Uses WGS84.</remarks>
	public static class GreatCircle
	{
		#region Class Fields

		/// <summary>
		/// The WGS84 equatorial radius in meters, used as if the earth were a sphere.
		/// </summary>
		private const double EarthRadius = 6378137;

		#endregion

		#region Public Methods

		/// <summary>
		/// Calculates the straight line distance between two coordinates using the Haversine formula.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns>Distance in meters.</returns>
		public static double GetDistance(GpsCoordinate source, GpsCoordinate destination)
		{
			double lat1 = MathExtensions.ToRadians(source.LatitudeDecimal);
			double lat2 = MathExtensions.ToRadians(destination.LatitudeDecimal);
			// The absolute differences do not change the result, because only sin squared of half
			// each difference is used.
			double dLat = MathExtensions.ToRadians(Math.Abs(destination.LatitudeDecimal - source.LatitudeDecimal));
			double dLon = MathExtensions.ToRadians(Math.Abs(destination.LongitudeDecimal - source.LongitudeDecimal));

			double a = Math.Pow(Math.Sin(dLat/2), 2) + Math.Cos(lat1)*Math.Cos(lat2)*Math.Pow(Math.Sin(dLon/2), 2);
			// c is the central angle in radians; for example, one degree of latitude gives about
			// 0.01745 × 6378137 ≈ 111319 m.
			double c = 2*Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

			double distance = c*EarthRadius;

			return distance;
		}

		/// <summary>
		/// Calculates the initial bearing between two coordinates.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <returns>Bearing in degrees.</returns>
		public static double GetBearing(GpsCoordinate source, GpsCoordinate destination)
		{
			double lat1 = MathExtensions.ToRadians(source.LatitudeDecimal);
			double lon1 = MathExtensions.ToRadians(source.LongitudeDecimal);
			double lat2 = MathExtensions.ToRadians(destination.LatitudeDecimal);
			double lon2 = MathExtensions.ToRadians(destination.LongitudeDecimal);
			double dLon = lon2 - lon1;

			double y = Math.Sin(dLon)*Math.Cos(lat2);
			double x = Math.Cos(lat1)*Math.Sin(lat2) - Math.Sin(lat1)*Math.Cos(lat2)*Math.Cos(dLon);

			double bearing = MathExtensions.ToDegrees(Math.Atan2(y, x));

			// Atan2 returns a value from -180 to 180 degrees; for example, -90 becomes 270, which
			// puts the bearing in the range 0 to 360.
			if (bearing < 0)
			{
				bearing += 360;
			}

			return bearing;
		}

		/// <summary>
		/// Calculates the destination coordinate given an initial coordinate, a bearing, and a distance.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="bearing"></param>
		/// <param name="meterDistance"></param>
		/// <returns></returns>
		public static GpsCoordinate GetDestinationCoordinate(GpsCoordinate source, double bearing, double meterDistance)
		{
			double lat1 = MathExtensions.ToRadians(source.LatitudeDecimal);
			double lon1 = MathExtensions.ToRadians(source.LongitudeDecimal);
			double brng = MathExtensions.ToRadians(bearing);
			double meterRatio = meterDistance/EarthRadius;

			double lat2 = Math.Asin((Math.Sin(lat1) * Math.Cos(meterRatio)) + (Math.Cos(lat1) * Math.Sin(meterRatio) * Math.Cos(brng)));
			double x = Math.Sin(brng) * Math.Sin(meterRatio) * Math.Cos(lat1);
			double y = Math.Cos(meterRatio) - (Math.Sin(lat1) * Math.Sin(lat2));
			// The result longitude is wrapped into -180 to 180, so crossing the antimeridian from
			// 179.9 gives a value near -179.9.
			double lon2 = (lon1 + Math.Atan2(x, y) + 3*Math.PI)%(2*Math.PI) - Math.PI;

			return new GpsCoordinate(MathExtensions.ToDegrees(lat2), MathExtensions.ToDegrees(lon2));
		}

		#endregion
	}
}
