using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32;

namespace Velviza.Gps
{
	/// <summary>
	/// Reads lines of GPS data from a serial port on a thread of its own.
	/// </summary>
	public sealed class SerialPortReader
	{
		#region Class Fields

		/// <summary>
		/// Where the GPS Intermediate Driver keeps the GPS hardware settings.
		/// </summary>
		private const string GpsDriversKey = @"System\CurrentControlSet\GPS Intermediate Driver\Drivers";

		private SerialPort _serialPort;
		private Thread _readThread;
		private volatile bool _isReading;

		#endregion

		#region Constructors

		/// <summary>
		/// The settings are kept here and handed to a new SerialPort at each Connect, so a setting
		/// made while connected takes effect at the next Connect.
		/// </summary>
		public SerialPortReader()
		{
			PortName = "COM1";
			BaudRate = 9600;
			DataBits = 8;
			Parity = Parity.None;
			StopBits = StopBits.One;
			Handshake = Handshake.None;
			// A finite time-out lets the reading thread notice Disconnect.
			ReadTimeout = 500;
		}

		#endregion

		#region Public Events

		public event EventHandler<GpsDataEventArgs> GpsDataReceived;
		public event EventHandler<SerialPortErrorEventArgs> SerialPortError;

		#endregion

		#region Public Properties

		public int BaudRate { get; set; }
		public int DataBits { get; set; }
		public bool DtrEnable { get; set; }
		public bool RtsEnable { get; set; }
		public Handshake Handshake { get; set; }
		public Parity Parity { get; set; }
		public string PortName { get; set; }
		public int ReadTimeout { get; set; }
		public StopBits StopBits { get; set; }

		/// <summary>
		/// Gets a value indicating if the serial port is open.
		/// </summary>
		public bool IsConnected { get { return _serialPort != null && _serialPort.IsOpen; } }

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the serial port and starts reading lines from it.
		/// </summary>
		/// <returns>True if the port was opened, otherwise false.</returns>
		public bool Connect()
		{
			_serialPort = new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits)
			              	{
			              		Handshake = Handshake,
			              		DtrEnable = DtrEnable,
			              		RtsEnable = RtsEnable,
			              		ReadTimeout = ReadTimeout
			              	};
			try
			{
				_serialPort.Open();
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}

			_isReading = true;
			_readThread = new Thread(ReadLines) { Name = "Serial Port Reading Thread" };
			_readThread.Start(_serialPort);
			return true;
		}

		/// <summary>
		/// Closes the serial port and waits for the reading thread to end.
		/// </summary>
		public void Disconnect()
		{
			_isReading = false;
			if (_serialPort != null)
			{
				_serialPort.Close();
			}
			if (_readThread != null && _readThread != Thread.CurrentThread)
			{
				_readThread.Join();
			}
		}

		/// <summary>
		/// Loads the port name and baud rate of the device's current GPS driver from the registry.
		/// </summary>
		/// <returns>True if both were found, otherwise false.</returns>
		public bool GetConnectionSettings()
		{
			using (RegistryKey driversKey = Registry.LocalMachine.OpenSubKey(GpsDriversKey))
			{
				string currentDriver = driversKey == null ? null : driversKey.GetValue("CurrentDriver") as string;
				if (currentDriver == null)
				{
					return false;
				}
				using (RegistryKey driverKey = driversKey.OpenSubKey(currentDriver))
				{
					object commPort = driverKey == null ? null : driverKey.GetValue("CommPort");
					object baudRate = driverKey == null ? null : driverKey.GetValue("BaudRate");
					if (commPort == null || baudRate == null)
					{
						return false;
					}
					// The driver names the port with a colon, for example "COM3:".
					PortName = commPort.ToString().TrimEnd(':');
					BaudRate = Convert.ToInt32(baudRate);
					return true;
				}
			}
		}

		#endregion

		#region Reading

		/// <summary>
		/// Raises GpsDataReceived for each line until Disconnect, or SerialPortError when the line
		/// fails while connected.
		/// </summary>
		private void ReadLines(object serialPort)
		{
			var port = (SerialPort)serialPort;
			while (_isReading)
			{
				string line;
				try
				{
					line = port.ReadLine().TrimEnd('\r');
					// Mono reads an empty line from a line that has dropped, and asking for the
					// waiting bytes then throws, as the read itself does on Windows.
					if (line.Length == 0 && port.BytesToRead == 0)
					{
						continue;
					}
				}
				catch (TimeoutException)
				{
					continue;
				}
				catch (Exception exception)
				{
					if (_isReading && SerialPortError != null)
					{
						SerialPortError(this, new SerialPortErrorEventArgs(exception.Message));
					}
					return;
				}

				if (GpsDataReceived != null)
				{
					GpsDataReceived(this, new GpsDataEventArgs(line));
				}
			}
		}

		#endregion
	}
}
