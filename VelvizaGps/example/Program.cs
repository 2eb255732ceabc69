using System;
using System.Globalization;
using System.IO;
using Velviza.Gps;
using Velviza.Gps.Projections;
using Velviza.Gps.Strings;

namespace Example
{
	/// <summary>
	/// Prints each GGA fix of an NMEA log in decimal degrees, its Albers x and y, and the distance
	/// and bearing from the fix before it.
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			var verifier = new StringVerifier();
			var parser = new StringParser();
			var albers = new AlbersNorthAmerica();
			GpsCoordinate previous = null;

			foreach (var line in File.ReadAllLines(args[0]))
			{
				if (parser.GetStringType(line) != GpsString.Gga || !verifier.IsGpsStringValid(line))
				{
					continue;
				}
				var gga = new StringGga();
				gga.Parse(line);
				if (gga.PositionFixIndicator == PositionFixIndicator.FixUnavailable)
				{
					continue;
				}

				var fix = new GpsCoordinate(gga.Latitude, gga.Longitude, gga.NorthSouthIndicator, gga.EastWestIndicator, gga.UtcTime);
				var text = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss} {1:F6} {2:F6}  x {3:F1} y {4:F1}",
					fix.UtcTime, fix.LatitudeDecimal, fix.LongitudeDecimal, albers.GetXCoordinate(fix), albers.GetYCoordinate(fix));
				if (previous != null)
				{
					text += string.Format(CultureInfo.InvariantCulture, "  {0:F1} m at {1:F1}",
						GreatCircle.GetDistance(previous, fix), GreatCircle.GetBearing(previous, fix));
				}
				Console.WriteLine(text);
				previous = fix;
			}
		}
	}
}
