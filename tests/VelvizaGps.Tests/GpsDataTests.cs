/*
 * Runs GpsData against a Receiver on COM7, sometimes fed a log of NMEA sentences written to a temp
 * file. It checks the raised events, the fix properties, averaging, errors and the registry lookup
 * of driver settings. Tests that start collecting stop it in a finally block, so a failed
 * assertion does not leave the port open.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using Velviza.Gps;
using Velviza.Gps.Strings;
using Xunit;

namespace VelvizaGps.Tests
{
	public class GpsDataTests
	{
		private const string Port = "COM7";
		private readonly GpsData _gps = GpsData.Instance;

		/// <summary>
		/// xUnit builds the class anew for each test, so COM7 at 4800 baud is set before every
		/// test; one test then changes PortName.
		/// </summary>
		public GpsDataTests()
		{
			_gps.PortName = Port;
			_gps.BaudRate = 4800;
		}

		[Fact]
		public void CollectingRaisesSentencesCoordinatesAndSatellitesUntilStopped()
		{
			var lines = new ConcurrentQueue<string>();
			var coordinates = new ConcurrentQueue<GpsCoordinate>();
			SatelliteData satellites = null;
			using (new Receiver(Port))
			{
				_gps.RawOutput += (sender, e) => lines.Enqueue(e.GpsString);
				_gps.CoordinateOutput += (sender, e) => coordinates.Enqueue(e.GpsCoordinate);
				_gps.SatelliteOutput += (sender, e) => satellites = e.SatelliteData;
				_gps.StartCollecting();
				try
				{
					// Polls until GpsData reports a differential fix; the checks that follow read
					// the state that fix left behind.
					Assert.True(Receiver.WaitFor(() => _gps.IsInDgpsMode && _gps.PositionFixIndicator == PositionFixIndicator.DifferentialFix, 20));
					Assert.True(_gps.FixAvailable);
					Assert.Equal(Mode2.ThreeDimensional, _gps.Mode2);
					Assert.Equal(420.5, _gps.MslAltitude);
					Assert.Equal(38.5, _gps.CurrentPosition.LatitudeDecimal, 6);
				}
				finally
				{
					_gps.StopCollecting();
				}
				// Counts the sentences at stop, then waits on a condition that never holds; the
				// count must not grow, so RawOutput is silent after StopCollecting.
				var count = lines.Count;
				Receiver.WaitFor(() => false, 2);

				Assert.Equal(count, lines.Count);
				Assert.False(_gps.IsConnected);
			}

			// Every raw sentence must pass StringVerifier, and every coordinate lies at 38.5 N,
			// within a thousandth of a degree east of 97.75 W.
			Assert.Contains(lines, line => line.StartsWith("$GPGGA,1200"));
			Assert.All(lines, line => Assert.True(new StringVerifier().IsGpsStringValid(line), line));
			Assert.All(coordinates, c => Assert.Equal(38.5, c.LatitudeDecimal, 6));
			Assert.All(coordinates, c => Assert.InRange(c.LongitudeDecimal, -97.75, -97.749));
			// Nine satellites in view and eight in use; entries 4 and 33 of Satellites are checked
			// for elevation and for being both in use and WAAS.
			Assert.Equal(9, satellites.NumberOfSatellitesInView);
			Assert.Equal(8, satellites.NumberOfSatellitesInUse);
			Assert.Equal(72, satellites.Satellites[4].Elevation);
			Assert.True(satellites.Satellites[33].IsInUse && satellites.Satellites[33].IsWAAS);
		}

		[Fact]
		public void SatellitesWithoutASlotAreLeftOutOfTheirGroup()
		{
			// Satellite 46 is in use in GSA and visible in the second GSV, yet the expected lists
			// below leave it out, while the other six visible ones and 02 and 12 in use come
			// through.
			var log = WriteLog(
				"$GPGSA,A,3,02,46,12,,,,,,,,,,2.4,1.1,1.7*31",
				"$GPGSV,2,1,07,02,45,060,44,06,20,300,36,12,56,310,44,19,15,100,35*73",
				"$GPGSV,2,2,07,46,30,150,40,25,30,250,38,29,80,170,47*41");
			int[] visible = null;
			int[] inUse = null;
			_gps.SatelliteOutput += (sender, e) =>
			{
				// Entries can be null, so both queries skip them before reading IsInUse, IsVisible
				// and Id.
				inUse = e.SatelliteData.Satellites.Where(s => s != null && s.IsInUse).Select(s => s.Id).ToArray();
				visible = e.SatelliteData.Satellites.Where(s => s != null && s.IsVisible).Select(s => s.Id).ToArray();
			};
			using (new Receiver(Port, log))
			{
				_gps.StartCollecting();
				try
				{
					Assert.True(Receiver.WaitFor(() => visible != null, 5));
				}
				finally
				{
					_gps.StopCollecting();
				}
			}
			File.Delete(log);

			Assert.Equal(new[] { 2, 6, 12, 19, 25, 29 }, visible);
			Assert.Equal(new[] { 2, 12 }, inUse);
			// PDOP is the first of the three numbers that close the GSA sentence, 2.4.
			Assert.Equal(2.4, _gps.Pdop);
		}

		[Fact]
		public void GllAndRmcGivePositionsWithoutGga()
		{
			// No GGA is sent, so the position must come from GLL or RMC: 4916.45 N gives 49 +
			// 16.45 / 60 = 49.274167, and 12311.12 W gives -(123 + 11.12 / 60) = -123.185333.
			var log = WriteLog(
				"$GPGLL,4916.45,N,12311.12,W,120000.000,A,A*40",
				"$GPRMC,120000.000,A,4916.45,N,12311.12,W,000.5,054.7,131226,020.3,E,A*1B");
			StringGll gll = null;
			GpsCoordinate position = null;
			_gps.StringGllOutput += (sender, e) => gll = e.Data;
			// A null coordinate, raised when there is no fix, does not overwrite the last
			// position.
			_gps.CoordinateOutput += (sender, e) => position = e.GpsCoordinate ?? position;
			using (new Receiver(Port, log))
			{
				_gps.StartCollecting();
				try
				{
					Assert.True(Receiver.WaitFor(() => gll != null && position != null, 5));
					Assert.Equal(49.274167, position.LatitudeDecimal, 6);
					Assert.Equal(-123.185333, position.LongitudeDecimal, 6);
				}
				finally
				{
					_gps.StopCollecting();
				}
			}
			File.Delete(log);
		}

		[Fact]
		public void StartCollectingWithNothingOnThePortThrows()
		{
			// Nothing answers on COM19, so StartCollecting throws GpsReaderException instead of
			// returning.
			_gps.PortName = "COM19";

			Assert.Throws<GpsReaderException>(() => _gps.StartCollecting());
		}

		[Fact]
		public void ConnectionSettingsComeFromTheDevicesGpsDriver()
		{
			// The driver names the port with a trailing colon; the expected "COM12" shows that it
			// is trimmed.
			Receiver.SetDeviceGpsSettings("COM12:", 9600);

			Assert.True(_gps.GetConnectionSettings());
			Assert.Equal("COM12", _gps.PortName);
			Assert.Equal(9600, _gps.BaudRate);

			// With the drivers key gone, the lookup returns false instead of throwing.
			Registry.LocalMachine.DeleteSubKeyTree(Receiver.GpsDriversKey);
			Assert.False(_gps.GetConnectionSettings());
		}

		[Fact]
		public void StoppingTheReceiverRaisesComLost()
		{
			string message = null;
			_gps.ComLost += (sender, e) => message = e.Message;
			using (var receiver = new Receiver(Port))
			{
				_gps.StartCollecting();
				Assert.True(Receiver.WaitFor(() => _gps.FixAvailable, 5));
				// Disposing the receiver while collecting must raise ComLost with a message that
				// is not empty.
				receiver.Dispose();

				Assert.True(Receiver.WaitFor(() => message != null, 5));
				_gps.StopCollecting();
			}
			Assert.NotEmpty(message);
		}

		[Fact]
		public void AveragePositionNeedsAFix()
		{
			using (new Receiver(Port))
			{
				_gps.StartCollecting();
				try
				{
					Assert.True(Receiver.WaitFor(() => _gps.FixAvailable, 5));
					var average = _gps.GetAveragePosition(3);

					Assert.Equal(38.5, average.LatitudeDecimal, 6);
					Assert.InRange(average.LongitudeDecimal, -97.75, -97.749);
				}
				finally
				{
					_gps.StopCollecting();
				}
			}

			// Once collecting has stopped there is no fix, so averaging throws.
			Assert.Throws<GpsReaderException>(() => _gps.GetAveragePosition(3));
		}

		[Fact]
		public void AveragingLeavesOutSentencesWithoutAFixAndEndsWhenTheLineDrops()
		{
			// A fix at 09745.0000 W, that is -97.75, is followed by a GGA with fix indicator 0 and
			// empty fields; averaging two samples must leave the empty one out, so the mean
			// longitude stays -97.75.
			var log = WriteLog(
				"$GPGGA,120000.000,3830.0000,N,09745.0000,W,1,08,1.1,420.5,M,-26.0,M,,0000*68",
				"$GPGSA,A,3,04,05,09,12,17,24,25,48,,,,,2.0,1.1,1.7*36",
				"$GPGGA,120001.000,,,,,0,00,,,M,,M,,*7A",
				"$GPGSA,A,3,04,05,09,12,17,24,25,48,,,,,2.0,1.1,1.7*36");
			using (var receiver = new Receiver(Port, log))
			{
				_gps.StartCollecting();
				try
				{
					Assert.True(Receiver.WaitFor(() => _gps.FixAvailable, 5));
					var average = _gps.GetAveragePosition(2);
					Assert.Equal(-97.75, average.LongitudeDecimal, 6);

					// Asks for 100 samples on another task and then disposes the receiver; the
					// averaging must end with GpsReaderException instead of waiting on.
					var averaging = Task.Run(() => _gps.GetAveragePosition(100));
					receiver.Dispose();
					Assert.True(Receiver.WaitFor(() => averaging.IsCompleted, 5));
					Assert.IsType<GpsReaderException>(averaging.Exception.InnerException);
				}
				finally
				{
					_gps.StopCollecting();
				}
			}
			File.Delete(log);
		}

		/// <summary>
		/// Writes the sentences one per line to a new temp file; the caller deletes it.
		/// </summary>
		private static string WriteLog(params string[] sentences)
		{
			var log = Path.GetTempFileName();
			File.WriteAllLines(log, sentences);
			return log;
		}
	}
}
