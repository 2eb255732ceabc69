/*
 * Parses sample NMEA sentences with each sentence class and checks the fields read. It then checks
 * StringVerifier's checksum test, StringParser's conversions of time, date, direction, fix and
 * numbers, and GpsCoordinate's signed decimal degrees. Several sentence objects are parsed twice,
 * to show that a second Parse replaces the satellite lists instead of adding to them.
 */
using System;
using System.Linq;
using Velviza.Gps;
using Velviza.Gps.Strings;
using Xunit;

namespace VelvizaGps.Tests
{
	public class StringTests
	{
		[Fact]
		public void GgaGivesFixPositionAndAltitude()
		{
			var gga = new StringGga();
			// The fix field 2 maps to DifferentialFix, and the station id text 0120 is read as the
			// number 120.
			gga.Parse("$GPGGA,123519,4807.038,N,01131.000,E,2,08,0.9,545.4,M,46.9,M,1.5,0120*53");

			Assert.Equal(new TimeSpan(12, 35, 19), gga.UtcTime.TimeOfDay);
			Assert.Equal("4807.038", gga.Latitude);
			Assert.Equal(Direction.East, gga.EastWestIndicator);
			Assert.Equal(PositionFixIndicator.DifferentialFix, gga.PositionFixIndicator);
			Assert.Equal(8, gga.SatelitesUsed);
			Assert.Equal(545.4, gga.MslAltitude);
			Assert.Equal(Unit.Meters, gga.GeoidSeparationUnits);
			Assert.Equal(120, gga.DiffRefStationId);
			// The checksum is kept as the text after '*'.
			Assert.Equal("53", gga.Checksum);
		}

		[Fact]
		public void GllGivesPositionTimeStatusAndMode()
		{
			var gll = new StringGll();
			// The checksum "hh" is not hex, yet the fields are still read, so Parse does not check
			// it; that is StringVerifier's job.
			gll.Parse("$GPGLL,4916.45,N,12311.12,W,225444,A,D*hh");

			Assert.Equal("12311.12", gll.Longitude);
			Assert.Equal(Direction.West, gll.EastWestIndicator);
			Assert.Equal(new TimeSpan(22, 54, 44), gll.UtcTime.TimeOfDay);
			Assert.Equal(Status.Valid, gll.Status);
			Assert.Equal(Mode.Dgps, gll.Mode);
		}

		[Fact]
		public void GsaGivesModesSatellitesInUseOnTheirChannelsAndDops()
		{
			var gsa = new StringGsa();
			// The twelve channel fields are numbered from 1, and empty ones are skipped: 04 is on
			// channel 1, 05 on 2, 09 on 4, 12 on 5 and 24 on 8.
			gsa.Parse("$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39");

			Assert.Equal(Mode1.Automatic, gsa.Mode1);
			Assert.Equal(Mode2.ThreeDimensional, gsa.Mode2);
			Assert.Equal(new[] { 4, 5, 9, 12, 24 }, gsa.SatellitesInUse.Select(s => s.Id));
			Assert.Equal(new[] { 1, 2, 4, 5, 8 }, gsa.SatellitesInUse.Select(s => s.Channel));
			Assert.Equal(2.1, gsa.Vdop);

			// Only 7 remains after this parse, so the list from the first parse was replaced.
			gsa.Parse("$GPGSA,A,3,07,,,,,,,,,,,,2.5,1.3,2.1*33");
			Assert.Equal(new[] { 7 }, gsa.SatellitesInUse.Select(s => s.Id));
		}

		[Fact]
		public void GsvGivesTheWholeSatellitesOnly()
		{
			var gsv = new StringGsv();
			// The last group "99,10" has only two of its four fields, so it is dropped, which
			// leaves four satellites.
			gsv.Parse("$GPGSV,2,1,08,01,40,083,46,02,17,308,41,12,07,344,39,14,22,228,45,99,10*75");

			Assert.Equal(2, gsv.NumberOfMessages);
			Assert.Equal(1, gsv.MessageNumber);
			Assert.Equal(8, gsv.NumberOfSatellitesInView);
			Assert.Equal(new[] { 1, 2, 12, 14 }, gsv.SatellitesInView.Select(s => s.Id));
			var last = gsv.SatellitesInView[3];
			Assert.Equal(new[] { 22, 228, 45 }, new[] { last.Elevation, last.Azimuth, last.SignalToNoiseRatio });

			// Only 15 remains, so the second message replaces the first message's satellites
			// instead of adding to them.
			gsv.Parse("$GPGSV,2,2,08,15,40,083,46*48");
			Assert.Equal(new[] { 15 }, gsv.SatellitesInView.Select(s => s.Id));
		}

		[Fact]
		public void RmcReadsTheModeAfterTheVariationDirection()
		{
			var rmc = new StringRmc();
			// The mode D comes after the variation direction W. When there is no mode field at
			// all, the mode is Unknown.
			rmc.Parse("$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,D*hh");

			Assert.Equal(Status.Valid, rmc.Status);
			Assert.Equal(22.4, rmc.SpeedOverGround);
			Assert.Equal(84.4, rmc.CourseOverGround);
			Assert.Equal(new DateTime(1994, 3, 23), rmc.Date);
			Assert.Equal(3.1, rmc.MagneticVariation);
			Assert.Equal(Mode.Dgps, rmc.Mode);

			rmc.Parse("$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,E,A*hh");
			Assert.Equal(Mode.Autonomous, rmc.Mode);

			rmc.Parse("$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,E*hh");
			Assert.Equal(Mode.Unknown, rmc.Mode);
		}

		[Fact]
		public void VtgGivesCoursesSpeedsAndMode()
		{
			var vtg = new StringVtg();
			vtg.Parse("$GPVTG,054.7,T,034.4,M,005.5,N,010.2,K,E*hh");

			Assert.Equal(54.7, vtg.TrueCourse);
			Assert.Equal(34.4, vtg.MagneticCourse);
			Assert.Equal(5.5, vtg.NauticalSpeed);
			Assert.Equal(10.2, vtg.MetricSpeed);
			// The mode letter E maps to Mode.Dr.
			Assert.Equal(Mode.Dr, vtg.Mode);
		}

		[Fact]
		public void MssGivesBeaconValuesAndChannelOnlyWhenGiven()
		{
			var mss = new StringMss();
			mss.Parse("$GPMSS,55,27,318.0,100,1*57");

			Assert.Equal(55, mss.SignalStrength);
			Assert.Equal(27, mss.SignalToNoiseRatio);
			Assert.Equal(318.0, mss.BeaconFrequency);
			Assert.Equal(100, mss.BeaconBitRate);
			Assert.Equal(1, mss.BeaconChannel);

			// When the channel field is missing, BeaconChannel is -1 rather than 0.
			mss.Parse("$GPMSS,55,27,318.0,100*66");
			Assert.Equal(-1, mss.BeaconChannel);
		}

		[Fact]
		public void VerifierAcceptsOnlyTheRightChecksum()
		{
			var verifier = new StringVerifier();

			// 47 is the right checksum and 48 is not. A sentence with no '*', or with a trailing
			// carriage return, is rejected.
			Assert.True(verifier.IsGpsStringValid("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47"));
			Assert.False(verifier.IsGpsStringValid("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*48"));
			Assert.False(verifier.IsGpsStringValid("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,"));
			Assert.False(verifier.IsGpsStringValid("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r"));
		}

		[Fact]
		public void ParserReadsTimeWithFractionAndFallsBackToMidnight()
		{
			var parser = new StringParser();

			// "123519.050" becomes 12:35:19 and 50 milliseconds, dated today by local time. Text
			// as short as "1235" falls back to midnight.
			var time = parser.GetUtcTime("123519.050");
			Assert.Equal(new TimeSpan(0, 12, 35, 19, 50), time.TimeOfDay);
			Assert.Equal(DateTime.Now.Date, time.Date);
			Assert.Equal(TimeSpan.Zero, parser.GetUtcTime("1235").TimeOfDay);
		}

		[Fact]
		public void ParserPutsYearsAbove40InThe1900s()
		{
			var parser = new StringParser();

			// Two-digit years above 40 go to the 1900s, so 41 gives 1941 while 40 gives 2040. Text
			// that is too short gives the default DateTime, but a non-digit throws.
			Assert.Equal(new DateTime(1994, 3, 23), parser.GetDate("230394"));
			Assert.Equal(new DateTime(1941, 3, 23), parser.GetDate("230341"));
			Assert.Equal(new DateTime(2040, 3, 23), parser.GetDate("230340"));
			Assert.Equal(new DateTime(), parser.GetDate("2303"));
			Assert.Throws<FormatException>(() => parser.GetDate("23a394"));
		}

		[Fact]
		public void ParserMapsDirectionsAndFixIndicators()
		{
			var parser = new StringParser();

			// Direction letters are case-sensitive. An empty fix field means FixUnavailable, and 3
			// is unmapped, so it gives Unknown.
			Assert.Equal(Direction.South, parser.GetDirection("S"));
			Assert.Equal(Direction.Unknown, parser.GetDirection("s"));
			Assert.Equal(PositionFixIndicator.FixUnavailable, parser.GetPositionFixIndicator(""));
			Assert.Equal(PositionFixIndicator.GpsSpsFix, parser.GetPositionFixIndicator("1"));
			Assert.Equal(PositionFixIndicator.DeadReckoningFix, parser.GetPositionFixIndicator("6"));
			Assert.Equal(PositionFixIndicator.Unknown, parser.GetPositionFixIndicator("3"));
		}

		[Fact]
		public void ParserReadsNumbersAsZeroFromEmptyOrBadText()
		{
			var parser = new StringParser();

			// Empty, bad or null text gives 0, and GetInt reads "1.5" as 0 too. A value too large
			// for an int throws instead of giving 0.
			Assert.Equal(1.5, parser.GetDouble("1.5"));
			Assert.Equal(0, parser.GetDouble(""));
			Assert.Equal(0, parser.GetDouble("x"));
			Assert.Equal(0, parser.GetInt(null));
			Assert.Equal(0, parser.GetInt("1.5"));
			Assert.Throws<OverflowException>(() => parser.GetInt("99999999999"));
		}

		/// <summary>
		/// "4807.038" is 48 degrees plus 7.038 / 60 minutes, which is 48.1173, and "01131.000" is
		/// 11 + 31 / 60, which is 11.516667. South and West make the value negative, and the values
		/// are compared to six decimal places.
		/// </summary>
		[Theory]
		[InlineData(Direction.North, Direction.East, 48.1173, 11.516667)]
		[InlineData(Direction.South, Direction.East, -48.1173, 11.516667)]
		[InlineData(Direction.North, Direction.West, 48.1173, -11.516667)]
		[InlineData(Direction.South, Direction.West, -48.1173, -11.516667)]
		public void CoordinateFromNmeaTextIsSignedByHemisphere(Direction northSouth, Direction eastWest, double latitude, double longitude)
		{
			var time = new DateTime(2026, 12, 13, 12, 35, 19);
			var coordinate = new GpsCoordinate("4807.038", "01131.000", northSouth, eastWest, time);

			Assert.Equal(latitude, coordinate.LatitudeDecimal, 6);
			Assert.Equal(longitude, coordinate.LongitudeDecimal, 6);
			Assert.Equal(time, coordinate.UtcTime);
		}
	}
}
