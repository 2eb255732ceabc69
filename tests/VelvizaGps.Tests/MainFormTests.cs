/*
 * Drives MainForm through RunningForm with a settings file written by Install, and checks the
 * window's text boxes and lists, the message captions shown, what GpsData connects to, and what
 * the file holds after Apply. The file has three lines, a Y, the port number and the baud rate, as
 * "Y\r\n7\r\n9600\r\n" gives COM7 at 9600. Each test that needs data runs a Receiver on COM7.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Velviza.Gps;
using Xunit;

namespace VelvizaGps.Tests
{
	public class MainFormTests
	{
		private const string Port = "COM7";
		private readonly GpsData _gps = GpsData.Instance;

		[Fact]
		public void StartConnectsWithTheSavedPortAndSpeed()
		{
			// Port 7 and 9600 from the file connect COM7 at 9600 with no message shown.
			Install("Y\r\n7\r\n9600\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				Assert.Empty(window.Captions);
				Assert.True(_gps.IsConnected);
				Assert.Equal(Port, _gps.PortName);
				Assert.Equal(9600, _gps.BaudRate);
				Assert.Equal("GPS Settings", window.Form.Text);
			}
		}

		[Fact]
		public void StartFallsBackToWow6432NodeAndInstallPath()
		{
			var installDir = Install("Y\r\n7\r\n4800\r\n");
			// With the Velviza Systems key removed, the install directory can only come from the
			// Install Path value under the Wow6432Node key.
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Velviza Systems");
			using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Velviza Systems\FRS"))
			{
				key.SetValue("Install Path", installDir);
			}
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				Assert.Empty(window.Captions);
				Assert.Equal(Port, _gps.PortName);
			}
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node");
		}

		[Fact]
		public void StartWithoutUsableSettingsOrReceiverShowsErrorsAndDefaults()
		{
			// With no Velviza Systems key no settings file is found: an empty caption and then GPS
			// Error appear, and the boxes fall back to port 1 and 115200.
			using (var key = Registry.LocalMachine.CreateSubKey(@"Software"))
			{
				key.DeleteSubKeyTree("Velviza Systems", false);
			}
			using (var window = new RunningForm())
			{
				Assert.Equal(new[] { "", "GPS Error" }, window.Captions);
				Assert.Equal("1", window.Text("comboBoxComPort"));
				Assert.Equal("115200", window.Text("comboBoxBaudRate"));
				Assert.False(_gps.IsConnected);
			}

			// A speed of 4801 gives only GPS Error and leaves the baud box at 115200.
			Install("Y\r\n7\r\n4801\r\n");
			using (var window = new RunningForm())
			{
				Assert.Equal(new[] { "GPS Error" }, window.Captions);
				Assert.Equal("115200", window.Text("comboBoxBaudRate"));
			}
		}

		[Fact]
		public void TerminalListsEverySentenceWithTheNewestInView()
		{
			Install("Y\r\n7\r\n4800\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				var list = window.Get<ListBox>("listBoxRawTerminal");
				// The list is read through OnWindow because a Windows Forms control belongs to the
				// form's thread; the test waits for more than ten sentences.
				Assert.True(Receiver.WaitFor(() => window.OnWindow(() => list.Items.Count) > 10, 10));

				window.OnWindow(() =>
				{
					Assert.Contains("$GPGSV,3,3,09,31,04,332,21*47", list.Items.Cast<string>());
					// The last item's index must lie between TopIndex and TopIndex plus the rows
					// that fit, so the newest sentence is scrolled into view.
					Assert.InRange(list.Items.Count - 1, list.TopIndex, list.TopIndex + list.ClientSize.Height / list.ItemHeight);
					return 0;
				});
			}
		}

		[Fact]
		public void CurrentLocationShowsDecimalDegreesAndTheMode()
		{
			Install("Y\r\n7\r\n4800\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				// The mode box must show Autonomous and then Differential as the receiver's fixes
				// change.
				Assert.True(Receiver.WaitFor(() => window.Text("textBoxMode") == "Autonomous", 10));
				Assert.True(Receiver.WaitFor(() => window.Text("textBoxMode") == "Differential", 15));

				// Latitude shows as 38.5, with no trailing zeros.
				Assert.Equal("38.5", window.Text("textBoxLatitude"));
				Assert.StartsWith("-97.74", window.Text("textBoxLongitude"));
			}
		}

		[Fact]
		public void ConnectSavesTheChosenSettingsAndReconnects()
		{
			var installDir = Install("Y\r\n7\r\n4800\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				// Choosing 9600 and applying shows a GPS caption, saves 9600 as the third line and
				// reconnects at that speed.
				window.OnWindow(() => window.Get<ComboBox>("comboBoxBaudRate").SelectedItem = "9600");
				window.Click("menuItemApply");

				Assert.Equal(new[] { "GPS" }, window.Captions);
				Assert.Equal("Y\n7\n9600\n", File.ReadAllText(Path.Combine(installDir, "GPSSettings.dat")).Replace("\r", ""));
				Assert.True(_gps.IsConnected);
				Assert.Equal(9600, _gps.BaudRate);

				// Port 8 has no receiver: the file still saves port 8, GPS Error follows GPS, and
				// GpsData stays disconnected.
				window.OnWindow(() => window.Get<ComboBox>("comboBoxComPort").SelectedItem = "8");
				window.Click("menuItemApply");

				Assert.Equal(new[] { "GPS", "GPS Error" }, window.Captions);
				Assert.StartsWith("Y\n8\n", File.ReadAllText(Path.Combine(installDir, "GPSSettings.dat")).Replace("\r", ""));
				Assert.False(_gps.IsConnected);
			}
		}

		[Fact]
		public void AutoFindSelectsTheDevicesReceiverWithoutSaving()
		{
			var installDir = Install("Y\r\n7\r\n9600\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				// Auto-find puts the driver's COM12 at 4800 into the boxes but leaves the file's
				// 9600 as it was.
				Receiver.SetDeviceGpsSettings("COM12:", 4800);
				window.OnWindow(() => window.Get<TabControl>("tabControlGPS").SelectedIndex = 1);
				window.Click("buttonAutoFindGPS");

				Assert.Equal(new[] { "GPS Found" }, window.Captions);
				Assert.Equal("12", window.Text("comboBoxComPort"));
				Assert.Equal("4800", window.Text("comboBoxBaudRate"));
				Assert.Equal("Y\r\n7\r\n9600\r\n", File.ReadAllText(Path.Combine(installDir, "GPSSettings.dat")));

				// Without the drivers key, auto-find shows GPS Error.
				Registry.LocalMachine.DeleteSubKeyTree(Receiver.GpsDriversKey);
				window.Click("buttonAutoFindGPS");
				Assert.Equal(new[] { "GPS Found", "GPS Error" }, window.Captions);
			}
		}

		[Fact]
		public void ExitStopsCollectingAndCloses()
		{
			Install("Y\r\n7\r\n4800\r\n");
			using (new Receiver(Port))
			using (var window = new RunningForm())
			{
				window.Click("menuItemExit");

				Assert.True(window.IsClosed);
				Assert.False(_gps.IsConnected);
			}
		}

		[Fact]
		public void LosingTheReceiverShowsGpsError()
		{
			Install("Y\r\n7\r\n4800\r\n");
			using (var receiver = new Receiver(Port))
			using (var window = new RunningForm())
			{
				// Waits for a mode to show, so data is arriving before the receiver goes away.
				Assert.True(Receiver.WaitFor(() => window.Text("textBoxMode") != "", 10));
				receiver.Dispose();

				Assert.True(Receiver.WaitFor(() => window.Captions.Contains("GPS Error"), 10));
			}
		}

		private static string Install(string settings)
		{
			return RunningForm.Install(settings);
		}
	}
}
