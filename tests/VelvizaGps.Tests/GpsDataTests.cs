using System.Collections.Concurrent;
using System.IO;
using System.Linq;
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
				var count = lines.Count;
				Receiver.WaitFor(() => false, 2);

				Assert.Equal(count, lines.Count);
				Assert.False(_gps.IsConnected);
			}

			Assert.Contains(lines, line => line.StartsWith("$GPGGA,1200"));
			Assert.All(lines, line => Assert.True(new StringVerifier().IsGpsStringValid(line), line));
			Assert.All(coordinates, c => Assert.Equal(38.5, c.LatitudeDecimal, 6));
			Assert.All(coordinates, c => Assert.InRange(c.LongitudeDecimal, -97.75, -97.749));
			Assert.Equal(9, satellites.NumberOfSatellitesInView);
			Assert.Equal(8, satellites.NumberOfSatellitesInUse);
			Assert.Equal(72, satellites.Satellites[4].Elevation);
			Assert.True(satellites.Satellites[33].IsInUse && satellites.Satellites[33].IsWAAS);
		}

		[Fact]
		public void SatellitesWithoutASlotAreLeftOutOfTheirGroup()
		{
			var log = Path.GetTempFileName();
			File.WriteAllLines(log, new[]
			{
				"$GPGSV,2,1,07,02,45,060,44,06,20,300,36,12,56,310,44,19,15,100,35*73",
				"$GPGSV,2,2,07,46,30,150,40,25,30,250,38,29,80,170,47*41"
			});
			int[] visible = null;
			_gps.SatelliteOutput += (sender, e) => visible = e.SatelliteData.Satellites
				.Where(s => s != null && s.IsVisible).Select(s => s.Id).ToArray();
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
		}

		[Fact]
		public void StartCollectingWithNothingOnThePortThrows()
		{
			_gps.PortName = "COM19";

			Assert.Throws<GpsReaderException>(() => _gps.StartCollecting());
		}

		[Fact]
		public void ConnectionSettingsComeFromTheDevicesGpsDriver()
		{
			Receiver.SetDeviceGpsSettings("COM12:", 9600);

			Assert.True(_gps.GetConnectionSettings());
			Assert.Equal("COM12", _gps.PortName);
			Assert.Equal(9600, _gps.BaudRate);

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

			Assert.Throws<GpsReaderException>(() => _gps.GetAveragePosition(3));
		}
	}
}
