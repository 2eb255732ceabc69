/*
 * Converts angles between degrees and radians and measures straight-line distances between points
 * as extension methods; GreatCircle calls the conversions for its spherical formulas.
 */
using System;
using System.Drawing;

namespace Velviza.Gps
{
	public static class MathExtensions
	{
		#region Class Extensions

		public static double ToRadians(this double degrees)
		{
			// For example, 180 degrees gives π, about 3.14159 radians.
			return degrees*(Math.PI/180d);
		}

		public static double ToRadians(this int degrees)
		{
			// The int is widened to double by the multiplication, so 90 gives π/2 with no
			// truncation.
			return degrees*(Math.PI/180d);
		}

		public static double ToDegrees(this double radians)
		{
			return radians*(180d/Math.PI);
		}

		public static double ToDegrees(this int radians)
		{
			return radians*(180d/Math.PI);
		}

		public static double CalculateDistance(this PointD point1, PointD point2)
		{
			// The plain Euclidean distance in the plane; for example, (0,0) to (3,4) gives 5.
			return Math.Sqrt(Math.Pow(point2.X - point1.X, 2) + Math.Pow(point2.Y - point1.Y, 2));
		}

		public static double CalculateDistance(this Point point1, Point point2)
		{
			// Point coordinates are ints, so each difference is taken in int before Math.Pow
			// widens it to double.
			return Math.Sqrt(Math.Pow(point2.X - point1.X, 2) + Math.Pow(point2.Y - point1.Y, 2));
		}

		#endregion
	}
}
