using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelvizaGps.Tests
{
	/// <summary>
	/// Runs the stand-in GPS receiver at a port name in the working directory, where Mono's
	/// SerialPort opens it, sending the stand-in's field log or the log given; Dispose stops it,
	/// which drops the line.
	/// </summary>
	internal sealed class Receiver : IDisposable
	{
		public const string GpsDriversKey = @"System\CurrentControlSet\GPS Intermediate Driver\Drivers";

		private readonly Process _process;

		public Receiver(string port, string log = null)
		{
			var stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "gps-receiver");
			_process = Process.Start(new ProcessStartInfo("python3",
				string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(stubs, "receiver.py"), port, log ?? Path.Combine(stubs, "field.nmea")))
				{ UseShellExecute = false });
			Assert.True(WaitFor(() => File.Exists(port), 5), "the receiver did not start");
		}

		public void Dispose()
		{
			if (!_process.HasExited)
			{
				Process.Start("kill", _process.Id.ToString()).WaitForExit();
				_process.WaitForExit();
			}
		}

		public static bool WaitFor(Func<bool> condition, int seconds)
		{
			var until = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > until)
				{
					return false;
				}
				Thread.Sleep(50);
			}
			return true;
		}

		/// <summary>
		/// Writes where the device keeps its GPS receiver's port and speed, as its GPS settings do.
		/// </summary>
		public static void SetDeviceGpsSettings(string commPort, int baudRate)
		{
			using (var drivers = Registry.LocalMachine.CreateSubKey(GpsDriversKey))
			using (var driver = drivers.CreateSubKey("Receiver"))
			{
				drivers.SetValue("CurrentDriver", "Receiver");
				driver.SetValue("CommPort", commPort);
				driver.SetValue("BaudRate", baudRate);
			}
		}
	}
}
