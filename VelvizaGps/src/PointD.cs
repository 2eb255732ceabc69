/*
 * Holds a double X/Y pair; the explicit cast to Point truncates toward zero, so (2.9, -2.9)
 * becomes (2, -2).
 */
using System.Drawing;

namespace Velviza.Gps
{
	public class PointD
	{
		public PointD()
		{
			X = 0;
			Y = 0;
		}

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }

		public static explicit operator Point(PointD p)
		{
			return new Point((int)p.X, (int)p.Y);
		}
	}
}
