using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Velviza.Gps.Strings;

namespace Velviza.Gps
{
	/// <summary>
	/// Represents GPS data retrieved from a GPS reader.
	/// </summary>
	public sealed class GpsData : IDisposable
	{
		#region Class Fields

		/// <summary>
		/// Owns the serial connection; every port setting below is passed straight through to it.
		/// </summary>
		private readonly SerialPortReader _reader;
		/// <summary>
		/// Filled by the reader's event and drained by the parsing thread, each under its lock.
		/// </summary>
		private readonly Queue<string> _gpsStrings;
		private Thread _stringParseThread;
		private readonly SatelliteData _satelliteData;
		/// <summary>
		/// Collects coordinates only while GetAveragePosition has _doAverage set, and is cleared
		/// after each average is taken; the parsing thread adds to it, and GetAveragePosition ends
		/// adding, under its lock.
		/// </summary>
		private readonly List<GpsCoordinate> _averageList;

		/// <summary>
		/// Last parse time for each sentence type, used to throttle GGA, RMC and VTG parsing to
		/// about once per second.
		/// </summary>
		private DateTime _gllTime;
		private DateTime _rmcTime;
		private DateTime _ggaTime;
		private DateTime _vtgTime;

		/// <summary>
		/// Once a GGA or GLL sentence is seen, RMC positions stop updating the coordinate; both
		/// flags are only reset by StopCollecting.
		/// </summary>
		private bool _hasGga;
		private bool _hasGll;
		private bool _stopParsing;
		private bool _doAverage;

		#endregion

		#region Constructors

		/// <summary>
		/// The constructor is private so the only instance is the one built by SingletonCreator;
		/// the reader's events are wired once here and are never unhooked.
		/// </summary>
		private GpsData()
		{
			_reader = new SerialPortReader();
			_reader.GpsDataReceived += HandleGpsData;
			_reader.SerialPortError += HandleSerialPortError;
			_gpsStrings = new Queue<string>();
			_satelliteData = new SatelliteData();
			_averageList = new List<GpsCoordinate>();
		}

		#endregion

		#region Public Events

		public event EventHandler<GpsDataEventArgs> RawOutput;
		public event EventHandler<GpsCoordinateEventArgs> CoordinateOutput;
		public event EventHandler<SatelliteEventArgs> SatelliteOutput;
		public event EventHandler<SerialPortErrorEventArgs> ComLost;

		public event EventHandler<StringGgaEventArgs> StringGgaOutput;
		public event EventHandler<StringGllEventArgs> StringGllOutput;
		public event EventHandler<StringGsaEventArgs> StringGsaOutput;
		public event EventHandler<StringGsvEventArgs> StringGsvOutput;
		public event EventHandler<StringRmcEventArgs> StringRmcOutput;
		public event EventHandler<StringVtgEventArgs> StringVtgOutput;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/sets the value that determines if NMEA string parsing is disabled.
		/// </summary>
		public bool DisableNmeaParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of GGA strings is disabled.
		/// </summary>
		public bool DisableGgaParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of GSA strings is disabled.
		/// </summary>
		public bool DisableGsaParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of GLL strings is disabled.
		/// </summary>
		public bool DisableGllParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of GSV strings is disabled.
		/// </summary>
		public bool DisableGsvParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of RMC strings is disabled.
		/// </summary>
		public bool DisableRmcParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if the parsing of VTG strings is disabled.
		/// </summary>
		public bool DisableVtgParsing { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if data output of NMEA strings is disabled.
		/// </summary>
		public bool DisableRawOutput { get; set; }

		/// <summary>
		/// Gets/sets the value that determines if data output of SatelliteData is disabled.
		/// </summary>
		public bool DisableSatelliteOutput { get; set; }

		/// <summary>
		/// Gets a value indicating if there is an open connection to the GPS reader.
		/// </summary>
		public bool IsConnected { get { return _reader.IsConnected; } }

		/// <summary>
		/// Gets the only instance of this class.
		/// </summary>
		public static GpsData Instance { get { return SingletonCreator.Instance; } }

		/// <summary>
		/// Gets/sets the baud rate of the GPS device.
		/// </summary>
		public int BaudRate
		{
			get { return _reader.BaudRate; }
			set { _reader.BaudRate = value; }
		}

		/// <summary>
		/// Gets/sets the number of data bits to be used when talking to a GPS device.
		/// </summary>
		public int DataBits
		{
			get { return _reader.DataBits; }
			set { _reader.DataBits = value; }
		}

		/// <summary>
		/// Gets/sets whether the data terminal ready (DTR) signal is enabled during serial communication.
		/// </summary>
		public bool DtrEnable
		{
			get { return _reader.DtrEnable; }
			set { _reader.DtrEnable = value; }
		}

		/// <summary>
		/// Gets/sets whether the request to send (RTS) signal is enabled during serial communication.
		/// </summary>
		public bool RtsEnable
		{
			get { return _reader.RtsEnable; }
			set { _reader.RtsEnable = value; }
		}

		/// <summary>
		/// Gets/sets the handshake protocol used for serial port transmission of data.
		/// </summary>
		public Handshake Handshake
		{
			get { return _reader.Handshake; }
			set { _reader.Handshake = value; }
		}

		/// <summary>
		/// Gets/sets the parity-checking that is in effect when communicating with a GPS device.
		/// </summary>
		public Parity Parity
		{
			get { return _reader.Parity; }
			set { _reader.Parity = value; }
		}

		/// <summary>
		/// Gets/sets the port name of the serial port through which communication with the GPS device will occur.
		/// </summary>
		public string PortName
		{
			get { return _reader.PortName; }
			set { _reader.PortName = value; }
		}

		/// <summary>
		/// Gets/set the data reception timeout value in milliseconds when communicating with the a GPS device.
		/// </summary>
		public int ReadTimeout
		{
			get { return _reader.ReadTimeout; }
			set { _reader.ReadTimeout = value; }
		}

		/// <summary>
		/// Gets/sets the number of stop bits that are being used on the serial port when data is being received from a GPS device.
		/// </summary>
		public StopBits StopBits
		{
			get { return _reader.StopBits; }
			set { _reader.StopBits = value; }
		}

		/// <summary>
		/// Gets the latest single-point coordinate (not averaged).
		/// </summary>
		public GpsCoordinate CurrentPosition { get; private set; }

		/// <summary>
		/// Gets the latest GPS position fix indicator.
		/// </summary>
		public PositionFixIndicator PositionFixIndicator { get; private set; }

		/// <summary>
		/// Gets the latest GPS MSL altitude reading.
		/// </summary>
		public double MslAltitude { get; private set; }

		/// <summary>
		/// Gets the latest GPS HDOP value.
		/// </summary>
		public double Hdop { get; private set; }

		/// <summary>
		/// Gets a value indicating if there is a GPS position fix available.
		/// </summary>
		public bool FixAvailable
		{
			get
			{
				// A fix counts as available when either the GSA mode or the GGA fix indicator
				// reports one, so either sentence type is enough on its own.
				return Mode2 == Mode2.ThreeDimensional ||
					   Mode2 == Mode2.TwoDimensional ||
					   PositionFixIndicator == PositionFixIndicator.GpsSpsFix ||
					   PositionFixIndicator == PositionFixIndicator.DifferentialFix ||
					   PositionFixIndicator == PositionFixIndicator.DeadReckoningFix;
			}
		}

		/// <summary>
		/// Gets the most recent 2-dimensionality value.
		/// </summary>
		public Mode2 Mode2 { get; private set; }

		/// <summary>
		/// Gets a value indicating if there is a 2D fix available.
		/// </summary>
		public bool Is2D { get { return Mode2 == Mode2.TwoDimensional; } }

		/// <summary>
		/// Gets a value indicating if there is a 3D fix available.
		/// </summary>
		public bool Is3D { get { return Mode2 == Mode2.ThreeDimensional; } }

		/// <summary>
		/// Gets the most recent 2D/3D selection value.
		/// </summary>
		public Mode1 Mode1 { get; private set; }

		/// <summary>
		/// Gets a value indicating if 2D/3D is selected automatically.
		/// </summary>
		public bool IsAutomatic { get { return Mode1 == Mode1.Automatic; } }

		/// <summary>
		/// Gets a value indicating if 2D/3D is selected manually.
		/// </summary>
		public bool IsManual { get { return Mode1 == Mode1.Manual; } }

		/// <summary>
		/// Gets the most recent PDOP value.
		/// </summary>
		public double Pdop { get; private set; }

		/// <summary>
		/// Gets the most recent VDOP value.
		/// </summary>
		public double Vdop { get; private set; }

		/// <summary>
		/// Gets the most recent speed over ground value.
		/// </summary>
		public double SpeedOverGround { get; private set; }

		/// <summary>
		/// Gets the most recent course over ground value.
		/// </summary>
		public double CourseOverGround { get; private set; }

		/// <summary>
		/// Gets the most recent Mode value.
		/// </summary>
		public Mode Mode { get; private set; }

		/// <summary>
		/// Gets a value indicating if the GPS device is in differential mode.
		/// </summary>
		public bool IsInDgpsMode { get { return Mode == Mode.Dgps; } }

		/// <summary>
		/// Gets a value indicating if the GPS device is in autonomouse mode.
		/// </summary>
		public bool IsInAutonomouseMode { get { return Mode == Mode.Autonomous; } }

		/// <summary>
		/// Gets a value indicating if the GPS device is in dead reckoning mode.
		/// </summary>
		public bool IsInDrMode { get { return Mode == Mode.Dr; } }

		/// <summary>
		/// Gets the most recent Status value.
		/// </summary>
		public Status Status { get; private set; }

		/// <summary>
		/// Gets a value indicating if the RMC data is valid.
		/// </summary>
		public bool IsRmcDataValid { get { return Status == Status.Valid; } }

		#endregion

		#region Public Methods

		#region Disposal

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// Connects to the GPS data source and starts collecting and parsing GPS strings.
		/// </summary>
		public void StartCollecting()
		{
			// Strings left over from an earlier session are dropped before the new connection
			// starts filling the queue.
			_gpsStrings.Clear();

			if (!_reader.Connect())
			{
				throw new GpsReaderException("Unable to connect to the GPS reciever.");
			}
			// The flag must be cleared before the thread starts, or a stop from the previous
			// session would end the new loop at once.
			_stopParsing = false;
			_stringParseThread = new Thread(ParseStrings) { Name = "String Parsing Thread" };
			_stringParseThread.Start();
		}

		/// <summary>
		/// Clears the string queue, resets all coordinate data, and closes the
		/// connection to the data source.
		/// </summary>
		public void StopCollecting()
		{
			// The parsing loop checks this flag and returns within about 100 ms; the 4 second join
			// only runs out if a handler is blocked, and then the thread is aborted.
			_stopParsing = true;
			if (_stringParseThread != null)
			{
				if (!_stringParseThread.Join(4000))
				{
					try
					{
						_stringParseThread.Abort();
					}
					catch (ThreadAbortException)
					{
						
					}
				}
			}

			// The queue is cleared after the thread has stopped and before disconnecting, so no
			// stale strings reach the next session.
			lock (_gpsStrings)
			{
				_gpsStrings.Clear();
			}
			_reader.Disconnect();
			ResetData();
			_hasGga = false;
			_hasGll = false;
		}

		/// <summary>
		/// Sets the data back to it's initial state.
		/// </summary>
		private void ResetData()
		{
			Mode2 = Mode2.NotAvailable;
			PositionFixIndicator = PositionFixIndicator.FixUnavailable;
		}

		/// <summary>
		/// Attempts to retrieve the connection settings from local storage.
		/// </summary>
		/// <returns>True if successful, otherwise false.</returns>
		public bool GetConnectionSettings()
		{
			if (_reader.GetConnectionSettings())
			{
				// The reader has just loaded its stored settings; these assignments write the same
				// values back through the pass-through properties.
				PortName = _reader.PortName;
				BaudRate = _reader.BaudRate;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Averages the specified number of position fixes.
		/// </summary>
		/// <param name="numberOfPoints">The number of fixes to average.</param>
		/// <returns>A single GpsCoordinate.</returns>
		public GpsCoordinate GetAveragePosition(int numberOfPoints)
		{
			// Without a fix no coordinates arrive, and the wait below would never end.
			if (!FixAvailable)
			{
				throw new GpsReaderException("There is no available fix for coordinate averaging.");
			}
			
			// Blocks the caller, checking every 400 ms, until the parsing thread has added
			// numberOfPoints coordinates; with zero or fewer it returns at once. A fix lost or
			// parsing stopped on the way ends the wait with the same exception.
			_doAverage = true;
			while (_averageList.Count < numberOfPoints && !_stopParsing && FixAvailable)
			{
				Thread.Sleep(400);
			}
			lock (_averageList)
			{
				_doAverage = false;
			}
			if (_averageList.Count < numberOfPoints)
			{
				_averageList.Clear();
				throw new GpsReaderException("There is no available fix for coordinate averaging.");
			}

			double lat = 0;
			double lon = 0;

			// This is an arithmetic mean of decimal degrees. For example, latitudes 10.0 and 10.2
			// average to 10.1.
			for (int n = 0; n < numberOfPoints; n++)
			{
				lat += _averageList[n].LatitudeDecimal;
				lon += _averageList[n].LongitudeDecimal;
			}

			lat /= numberOfPoints;
			lon /= numberOfPoints;

			GpsCoordinate tempCoordinate = new GpsCoordinate(lat, lon);
			_averageList.Clear();

			return tempCoordinate;
		}

		#endregion

		#region Event Handlers

		private void HandleGpsData(object sender, GpsDataEventArgs e)
		{
			// While parsing is disabled, incoming strings are dropped rather than queued.
			if (!DisableNmeaParsing)
			{
				lock (_gpsStrings)
				{
					_gpsStrings.Enqueue(e.GpsString);
				}
			}
		}

		private void HandleSerialPortError(object sender, SerialPortErrorEventArgs e)
		{
			// Stops the parsing thread the same way StopCollecting does, but leaves the connection
			// and the position data as they are before raising ComLost.
			_stopParsing = true;
			if (_stringParseThread != null)
			{
				if (!_stringParseThread.Join(4000))
				{
					try
					{
						_stringParseThread.Abort();
					}
					catch (ThreadAbortException)
					{

					}
				}
			}
			_gpsStrings.Clear();
			if (ComLost != null)
			{
				ComLost(this, new SerialPortErrorEventArgs(e.Message));
			}
		}

		#endregion

		#region GPS data Parsing

		private void ParseStrings()
		{
			StringParser stringParser = new StringParser();
			StringVerifier stringVerifier = new StringVerifier();

			while (!_stopParsing)
			{
				// While parsing is disabled the loop idles at one-second intervals without
				// dequeuing.
				while (DisableNmeaParsing && !_stopParsing)
				{
					Thread.Sleep(1000);
				}

				while (_gpsStrings.Count == 0 && !_stopParsing)
				{
					Thread.Sleep(100);
				}

				// Checked after both waits so a stop request during either wait ends the thread
				// before dequeuing.
				if (_stopParsing)
				{
					return;
				}

				// Any exception from a malformed sentence or a subscriber's handler is swallowed,
				// so one bad string cannot end the parsing thread.
				try
				{
					string gpsString;
					lock (_gpsStrings)
					{
						gpsString = _gpsStrings.Dequeue();
					}
					if (!DisableRawOutput)
					{
						TriggerOutputRaw(gpsString);
					}

					if (stringVerifier.IsGpsStringValid(gpsString))
					{
						GpsString gpsStringType = stringParser.GetStringType(gpsString);
						switch (gpsStringType)
						{
							case GpsString.Gga:
								if (!DisableGgaParsing)
								{
									_hasGga = true;
									TimeSpan ggaTs = DateTime.Now - _ggaTime;
									// The whole gap counts, not only its seconds part.
									if (ggaTs.TotalSeconds >= 1)
									{
										ParseGga(gpsString);
										_ggaTime = DateTime.Now;
									}
								}
								break;
							case GpsString.Gll:
								if (!DisableGllParsing)
								{
									_hasGll = true;
									TimeSpan gllTs = DateTime.Now - _gllTime;
									if (gllTs.TotalSeconds >= 1)
									{
										ParseGll(gpsString);
										_gllTime = DateTime.Now;
									}
								}
								break;
							case GpsString.Gsa:
								if (!DisableGsaParsing)
								{
									ParseGsa(gpsString);
								}
								break;
							case GpsString.Gsv:
								if (!DisableGsvParsing)
								{
									ParseGsv(gpsString);
								}
								break;
							case GpsString.Rmc:
								if (!DisableRmcParsing)
								{
									TimeSpan rmcTs = DateTime.Now - _rmcTime;
									if (rmcTs.TotalSeconds >= 1)
									{
										ParseRmc(gpsString);
										_rmcTime = DateTime.Now;
									}
								}
								break;
							case GpsString.Vtg:
								if (!DisableVtgParsing)
								{
									TimeSpan vtgTs = DateTime.Now - _vtgTime;
									if (vtgTs.TotalSeconds >= 1)
									{
										ParseVtg(gpsString);
										_vtgTime = DateTime.Now;
									}
								}
								break;
						}
					}
				}
				catch
				{
					// ignored
				}
			}
		}

		private void TriggerOutputRaw(string gpsString)
		{
			if (RawOutput != null)
			{
				RawOutput(this, new GpsDataEventArgs(gpsString));
			}
		}

		#region GGA - Global Positioning System Fixed Data

		private void ParseGga(string gpsString)
		{
			StringGga stringGga = new StringGga();
			stringGga.Parse(gpsString);
			PositionFixIndicator = stringGga.PositionFixIndicator;
			UpdateCoordinate(stringGga.Latitude, stringGga.NorthSouthIndicator, stringGga.Longitude, stringGga.EastWestIndicator, stringGga.UtcTime,
				PositionFixIndicator != PositionFixIndicator.FixUnavailable && PositionFixIndicator != PositionFixIndicator.Unknown);
			TriggerOutputGgaString(stringGga);
			MslAltitude = stringGga.MslAltitude;
			Hdop = stringGga.Hdop;
		}

		/// <summary>
		/// With no fix, as the sentence itself reports it, CurrentPosition and the coordinate sent
		/// to listeners are null, and nothing is added to the averaging list.
		/// </summary>
		private void UpdateCoordinate(string latitude, Direction northSouth, string longitude, Direction eastWest, DateTime time, bool hasFix)
		{
			GpsCoordinate tempCoordinate = null;
			if (hasFix)
			{
				tempCoordinate = new GpsCoordinate(latitude, longitude, northSouth, eastWest, time);

				if (CurrentPosition != null)
				{
					// A sentence whose UTC time is earlier than the current position does not
					// replace it, although it is still raised and averaged.
					if (CurrentPosition.UtcTime <= time)
					{
						CurrentPosition = tempCoordinate;
					}
				}
				else
				{
					CurrentPosition = tempCoordinate;
				}
			}
			else
			{
				CurrentPosition = tempCoordinate;
			}

			lock (_averageList)
			{
				if (_doAverage && tempCoordinate != null)
				{
					_averageList.Add(tempCoordinate);
				}
			}

			TriggerOutputCoordinate(tempCoordinate);
		}

		private void TriggerOutputCoordinate(GpsCoordinate coordinate)
		{
			if (CoordinateOutput != null)
			{
				CoordinateOutput(this, new GpsCoordinateEventArgs(coordinate));
			}
		}

		private void TriggerOutputGgaString(StringGga data)
		{
			if (StringGgaOutput != null)
			{
				StringGgaOutput(this, new StringGgaEventArgs(data));
			}
		}

		#endregion

		#region GLL - Geographic Position - Latitude/Longitude

		private void ParseGll(string gpsString)
		{
			StringGll stringGll = new StringGll();
			stringGll.Parse(gpsString);
			UpdateCoordinate(stringGll.Latitude, stringGll.NorthSouthIndicator, stringGll.Longitude, stringGll.EastWestIndicator, stringGll.UtcTime,
				stringGll.Status == Status.Valid);
			TriggerOutputGllString(stringGll);
		}

		private void TriggerOutputGllString(StringGll data)
		{
			if (StringGllOutput != null)
			{
				StringGllOutput(this, new StringGllEventArgs(data));
			}
		}

		#endregion

		#region GSA - GPS DOP and Active Satellites

		private void ParseGsa(string gpsString)
		{
			StringGsa stringGsa = new StringGsa();
			stringGsa.Parse(gpsString);

			if (!DisableSatelliteOutput)
			{
				// Each GSA sentence replaces the complete in-use set, so all in-use flags and
				// channels are cleared first.
				foreach (var sat in _satelliteData.Satellites)
				{
					if (sat != null)
					{
						sat.IsInUse = false;
						sat.Channel = 0;
					}
				}

				for (int n = 0; n < _satelliteData.ChannelIndexes.Length; n++)
				{
					_satelliteData.ChannelIndexes[n] = 0;
				}

				foreach (Satellite temp in stringGsa.SatellitesInUse)
				{
					// The satellite ID is used directly as the array index; the listed IDs are
					// folded into slots 33 to 37.
					int index = temp.Id;

					// For NMEA 3.0
					if (temp.Id == 48 || temp.Id == 135)
						index = 33;
					if (temp.Id == 51 || temp.Id == 138)
						index = 34;
					if (temp.Id == 33 || temp.Id == 120)
						index = 35;
					if (temp.Id == 37 || temp.Id == 124)
						index = 36;
					if (temp.Id == 39 || temp.Id == 126)
						index = 37;

					// IDs outside the satellite array are skipped, as in GSV, instead of stopping the
					// rest of the sentence.
					try
					{
						_satelliteData.Satellites[index].IsInUse = true;
						_satelliteData.Satellites[index].Channel = temp.Channel;

						// The channel number from the sentence must be a valid index into
						// ChannelIndexes.
						_satelliteData.ChannelIndexes[temp.Channel] = index;
					}
					catch (ArgumentOutOfRangeException)
					{
						// Do nothing
					}
				}
			}

			Mode1 = stringGsa.Mode1;
			Mode2 = stringGsa.Mode2;
			Pdop = stringGsa.Pdop;
			Hdop = stringGsa.Hdop;
			Vdop = stringGsa.Vdop;

			TriggerOutputGsaString(stringGsa);
		}

		private void TriggerOutputGsaString(StringGsa data)
		{
			if (StringGsaOutput != null)
			{
				StringGsaOutput(this, new StringGsaEventArgs(data));
			}
		}

		#endregion

		#region GSV - Satellites in View

		private void ParseGsv(string gpsString)
		{
			StringGsv stringGsv = new StringGsv();
			stringGsv.Parse(gpsString);

			if (!DisableSatelliteOutput)
			{
				// The first message of a GSV group resets visibility and the WAAS and EGNOS
				// counts, so the later messages of the group build up a full set.
				if (stringGsv.MessageNumber == 1)
				{
					foreach (var sat in _satelliteData.Satellites)
					{
						if (sat != null)
						{
							sat.IsVisible = false;
						}
					}
					_satelliteData.NumberOfWAASSatellitesInUse = 0;
					_satelliteData.NumberOfEGNOSSatellitesInUse = 0;
				}

				foreach (Satellite temp in stringGsv.SatellitesInView)
				{
					int index = temp.Id;
					// For NMEA 3.0
					if (temp.Id == 48 || temp.Id == 135)
					{
						index = 33;
						_satelliteData.NumberOfWAASSatellitesInUse += 1;
					}
					if (temp.Id == 51 || temp.Id == 138)
					{
						index = 34;
						_satelliteData.NumberOfWAASSatellitesInUse += 1;
					}
					if (temp.Id == 33 || temp.Id == 120)
					{
						index = 35;
						_satelliteData.NumberOfEGNOSSatellitesInUse += 1;
					}
					if (temp.Id == 37 || temp.Id == 124)
					{
						index = 36;
						_satelliteData.NumberOfEGNOSSatellitesInUse += 1;
					}
					if (temp.Id == 39 || temp.Id == 126)
					{
						index = 37;
						_satelliteData.NumberOfEGNOSSatellitesInUse += 1;
					}

					// IDs outside the satellite array are skipped instead of stopping the rest of
					// the sentence.
					try
					{
						_satelliteData.Satellites[index].IsVisible = true;
						_satelliteData.Satellites[index].Elevation = temp.Elevation;
						_satelliteData.Satellites[index].Azimuth = temp.Azimuth;
						_satelliteData.Satellites[index].SignalToNoiseRatio = temp.SignalToNoiseRatio;
					}
					catch (ArgumentOutOfRangeException)
					{
						// Do nothing
					}
				}
				_satelliteData.NumberOfSatellitesInView = stringGsv.NumberOfSatellitesInView;
				// Satellite data is published only after the last message of the group, when the
				// set is complete.
				if (stringGsv.MessageNumber == stringGsv.NumberOfMessages)
				{
					TriggerOutputSatellites(_satelliteData);
				}
			}
			TriggerOutputGsvString(stringGsv);
		}

		private void TriggerOutputSatellites(SatelliteData satelliteData)
		{
			if (SatelliteOutput != null)
			{
				SatelliteOutput(this, new SatelliteEventArgs(satelliteData));
			}
		}

		private void TriggerOutputGsvString(StringGsv data)
		{
			if (StringGsvOutput != null)
			{
				StringGsvOutput(this, new StringGsvEventArgs(data));
			}
		}

		#endregion

		#region RMC - Recommended Minimum Navigation Information

		private void ParseRmc(string gpsString)
		{
			StringRmc stringRmc = new StringRmc();
			stringRmc.Parse(gpsString);

			SpeedOverGround = stringRmc.SpeedOverGround;
			CourseOverGround = stringRmc.CourseOverGround;
			Mode = stringRmc.Mode;
			Status = stringRmc.Status;

			// RMC supplies the position only until a GGA or GLL sentence has been seen.
			if (!_hasGll && !_hasGga)
			{
				UpdateCoordinate(stringRmc.Latitude, stringRmc.NorthSouthIndicator, stringRmc.Longitude, stringRmc.EastWestIndicator, stringRmc.UtcTime,
					stringRmc.Status == Status.Valid);
			}
			TriggerOutputRmcString(stringRmc);
		}

		private void TriggerOutputRmcString(StringRmc data)
		{
			if (StringRmcOutput != null)
			{
				StringRmcOutput(this, new StringRmcEventArgs(data));
			}
		}

		#endregion

		#region VTG - Course Over Ground and Ground Speed

		private void ParseVtg(string gpsString)
		{
			StringVtg stringVtg = new StringVtg();
			stringVtg.Parse(gpsString);

			// VTG supplies the metric speed and true course, while RMC supplies its own values;
			// whichever was parsed last wins.
			SpeedOverGround = stringVtg.MetricSpeed;
			CourseOverGround = stringVtg.TrueCourse;
			Mode = stringVtg.Mode;
			TriggerOutputVtgString(stringVtg);
		}

		private void TriggerOutputVtgString(StringVtg data)
		{
			if (StringVtgOutput != null)
			{
				StringVtgOutput(this, new StringVtgEventArgs(data));
			}
		}

		#endregion

		#endregion

		#region IDisposable Overrides

		/// <summary>
		/// The nested class builds the single instance once, through its static field initializer.
		/// </summary>
		private class SingletonCreator
		{
			public static void Dispose()
			{
				if (Instance != null)
				{
					Instance.Dispose();
				}
			}

			// ReSharper disable MemberHidesStaticFromOuterClass
			internal static readonly GpsData Instance = new GpsData();
			// ReSharper restore MemberHidesStaticFromOuterClass
		}

		/// <summary>
		/// Cleans up resources.
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			// Disposing stops collecting and disconnects; the instance itself remains and can be
			// started again.
			if (disposing)
			{
				StopCollecting();
			}
		}

		/// <summary>
		/// Cleans up resources for this class and all of its reference types (there
		/// should be none all references should be non-reference types).
		/// </summary>
		public static void DisposeInstance()
		{
			SingletonCreator.Dispose();
		}

		#endregion
	}
}
