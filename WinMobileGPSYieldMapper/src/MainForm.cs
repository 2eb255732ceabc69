/*
 * Shows the live output of a shared GPS receiver and lets the user choose the receiver's serial
 * port and speed. On load the form reads an install directory from the registry and restores the
 * port and baud selections from a three-line settings file, falling back to defaults. It then
 * configures the receiver and starts collecting. Receiver events store their values in fields, and
 * Invoke delegates copy them into controls on the UI thread. Connect stops collection, saves the
 * selections, reconfigures and restarts, while Auto Find only fills the combo boxes from the
 * detected settings.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Velviza.Gps;

namespace WinMobileGPSYieldMapper
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenuGpsSettings;
		private System.Windows.Forms.MenuItem menuItemApply;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.TabControl tabControlGPS;
		private System.Windows.Forms.TabPage tabPageTerminal;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.ComboBox comboBoxBaudRate;
		private System.Windows.Forms.ComboBox comboBoxComPort;
		private System.Windows.Forms.Label labelBaudRate;
		private System.Windows.Forms.Label labelComPort;
		private System.Windows.Forms.Label labelApplyInstructions;
		private System.Windows.Forms.TabPage tabPageCurrentLocation;
		private System.Windows.Forms.TextBox textBoxLongitude;
		private System.Windows.Forms.TextBox textBoxLatitude;
		private System.Windows.Forms.Label labelLongitude;
		private System.Windows.Forms.Label labelLatitude;
		private System.Windows.Forms.Label labelSettings;
		private System.Windows.Forms.Label labelCurrentLocation;
		private System.Windows.Forms.Label labelTerminal;
		private System.Windows.Forms.Button buttonAutoFindGPS;
		private System.Windows.Forms.Label labelInDegrees;
        /// <summary>
        /// Set in MainForm_Load before anything else reads it. Both the load path and Connect join
        /// it with the settings file name.
        /// </summary>
        private string _installPath;

		/// <summary>
		/// These fields hand values over between threads: each event handler writes one of them,
		/// and the delegate it passes to Invoke reads it on the UI thread.
		/// </summary>
		private string _currentRawString = "";
		/// <summary>
		/// Holds the text form of the last coordinate. It keeps its value through events that carry
		/// no coordinate.
		/// </summary>
		private string _currentLatitudeCoordinate = "";
		private string _currentLongitudeCoordinate = "";
		/// <summary>
		/// The same singleton is used for configuration, for starting and stopping, and for all
		/// three events.
		/// </summary>
		private readonly GpsData _gpsDevice;
		private ListBox listBoxRawTerminal;
		private TextBox textBoxMode;
		private Label labelMode;
		private readonly UpdateMode _onUpdateMode;
		private readonly UpdateRawTerminalText _onUpdateRawTerminalText;
		private readonly UpdateGpsCoordinates _onUpdateGpsCoordinates;

		/// <summary>
		/// Builds the controls and subscribes to the receiver. Collection does not start here;
		/// MainForm_Load starts it after the settings are restored.
		/// </summary>
		public MainForm()
		{
            
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The form uses the shared GPS instance and subscribes to its raw, coordinate and
			// lost-connection events for its whole lifetime.
			_gpsDevice = GpsData.Instance;
			_gpsDevice.RawOutput += GpsDataOnReturnRawOutput;
			_gpsDevice.CoordinateOutput += GpsDataOnReturnCoordinateOutput;
			_gpsDevice.ComLost += GpsDataOnComLost;
		    // The UI update delegates are created once here and reused for every Invoke.
		    _onUpdateRawTerminalText = UpdateRawTerminal;
		    _onUpdateGpsCoordinates = ChangeGpsCoordinates;
		    _onUpdateMode = UpdateAutoDiffMode;
		}

        /// <summary>
        /// Shows the message supplied by the receiver. Nothing here stops collection or changes the
        /// settings, so recovery is left to pressing Connect.
        /// </summary>
        private void GpsDataOnComLost(object sender, SerialPortErrorEventArgs e)
	    {
            MessageBox.Show(e.Message, "GPS Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	    }

	    /// <summary>
	    /// The delegate takes no parameters, so the line to show travels through _currentRawString.
	    /// </summary>
	    private delegate void UpdateRawTerminalText();

	    /// <summary>
	    /// Every line is appended and nothing in this form clears the list, so it grows for as long
	    /// as collection runs.
	    /// </summary>
	    private void UpdateRawTerminal()
	    {
	        listBoxRawTerminal.Items.Add(_currentRawString);
	        // Scrolls so the newest line stays visible.
	        listBoxRawTerminal.TopIndex = listBoxRawTerminal.Items.Count - 1;
	    }

		private delegate void UpdateGpsCoordinates();

        /// <summary>
        /// Copies the last stored strings into the read-only boxes, replacing the XXXX placeholders
        /// set by LoadDefaults.
        /// </summary>
        private void ChangeGpsCoordinates()
		{
            textBoxLatitude.Text = _currentLatitudeCoordinate;
            textBoxLongitude.Text = _currentLongitudeCoordinate;
		}

	    private void GpsDataOnReturnRawOutput(object sender, GpsDataEventArgs e)
	    {
	        _currentRawString = e.GpsString;
	        // The text is handed over through a field. Invoke runs the list update on the UI
	        // thread and waits for it to finish.
	        Invoke(_onUpdateRawTerminalText);
	    }

	    /// <summary>
	    /// LatitudeDecimal and LongitudeDecimal are turned into text with ToString's default format
	    /// before the UI update.
	    /// </summary>
	    private void GpsDataOnReturnCoordinateOutput(object sender, GpsCoordinateEventArgs e)
	    {
	        if (e.GpsCoordinate != null)
	        {
	            _currentLatitudeCoordinate = e.GpsCoordinate.LatitudeDecimal.ToString();
	            _currentLongitudeCoordinate = e.GpsCoordinate.LongitudeDecimal.ToString();
	            Invoke(_onUpdateGpsCoordinates);
	        }
            // The mode is refreshed on every coordinate event, including ones with no coordinate,
            // so the mode box can change while latitude and longitude keep their last values.
            Invoke(_onUpdateMode);
	    }

        private delegate void UpdateMode();

	    /// <summary>
	    /// Only Dgps shows "Differential"; every other mode value shows "Autonomous".
	    /// </summary>
	    private void UpdateAutoDiffMode()
	    {
	        if (_gpsDevice.Mode == Velviza.Gps.Strings.Mode.Dgps)
	        {
	            textBoxMode.Text = "Differential";
	            return;
	        }
	        
            textBoxMode.Text = "Autonomous";
	    }

		/// <summary>
		/// Runs when the settings file is missing or unreadable, or when it names an item that is
		/// not in the lists. It also resets the coordinate boxes to placeholder text.
		/// </summary>
		private void LoadDefaults()
		{
			// Defaults are port item "1" (COM1) and the first baud item, 115200.
			comboBoxComPort.SelectedIndex = 1;
            comboBoxBaudRate.SelectedIndex = 0;
            textBoxLatitude.Text = "XXXX";
            textBoxLongitude.Text = "XXXX";
		}

		/// <summary>
		/// Requires both combo boxes to have a selection, because SelectedItem.ToString() is called
		/// on each.
		/// </summary>
		private void menuItemApply_Click(object sender, EventArgs e)
		{         
			Cursor.Current = Cursors.WaitCursor;
            // Collection is stopped before the port, speed and line settings are changed, then
            // restarted with the new values below.
            _gpsDevice.StopCollecting();
			Cursor.Current = Cursors.Default;

			// The settings file holds three lines: a "Y" marker, the port item text and the baud
			// item text. The load path reads them back in that order and matches lines two and
			// three against the combo item text.
			string[] settings = new string[3];
			settings[0] = "Y";
			settings[1] = comboBoxComPort.SelectedItem.ToString();
			settings[2] = comboBoxBaudRate.SelectedItem.ToString();
			try
			{
				// FileMode.Create replaces any earlier file, so each Connect keeps only the latest
				// selection.
				FileStream fs = new FileStream(_installPath + "\\GPSSettings.dat", FileMode.Create, FileAccess.Write);
				StreamWriter sw = new StreamWriter(fs);
				sw.WriteLine(settings[0]);
				sw.WriteLine(settings[1]);
				sw.WriteLine(settings[2]);
				// Closing the writer flushes the three lines to the stream before the stream
				// itself is closed.
				sw.Close();
				fs.Close();
			} 
			catch(Exception)
			{
				MessageBox.Show("Unable to apply GPS settings");
			}

            // The device is reconfigured from the combo boxes even if writing the settings file
            // failed, so a connection can still be tried.
            _gpsDevice.BaudRate = Convert.ToInt32(comboBoxBaudRate.SelectedItem.ToString());
            // The port name is built from the selected index, not the item text. This works
            // because the port items "0" to "20" sit at the index equal to their value, so index 3
            // gives "COM3". Reordering the list would point at the wrong port.
            _gpsDevice.PortName = "COM" + comboBoxComPort.SelectedIndex;
            // Parity, stop bits, DTR and RTS are fixed values here; only the port and the speed
            // come from the user.
            _gpsDevice.Parity = System.IO.Ports.Parity.None;
            _gpsDevice.StopBits = System.IO.Ports.StopBits.One;
            _gpsDevice.DtrEnable = false;
            _gpsDevice.RtsEnable = false;
            try
			{
                Cursor.Current = Cursors.WaitCursor;
                // Only GpsReaderException is caught, so a different exception type thrown by
                // StartCollecting leaves this handler.
                _gpsDevice.StartCollecting();
                MessageBox.Show("Connection successful!", "GPS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                Cursor.Current = Cursors.Default;
            }
			catch(GpsReaderException gpsReaderException)
			{
                MessageBox.Show(gpsReaderException.Message, "GPS Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Collection is stopped before the form closes.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
            _gpsDevice.StopCollecting();
			Cursor.Current = Cursors.Default;
			Close();
		}

		/// <summary>
		/// Runs once when the form loads: it finds the install directory, restores the selections
		/// and then connects with them. Unlike Connect, it shows no success message and does not
		/// rewrite the settings file.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
            //Retrieve installation path from the registry
		    _installPath = string.Empty;
		   
            try
            {
				//Get root key
            	Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
				//Find corresponding sub key
				rk = rk.OpenSubKey("Software");		

				// OpenSubKey returns null for a missing key. Only this key gets the fallback, so a
				// missing Software or FRS key throws inside the try and ends in the registry
				// message.
				rk = rk.OpenSubKey("Velviza Systems");
                // If the key is missing, the 32-bit entry is tried under Wow6432Node, as on 64-bit
                // Windows.
                if (rk == null)
				{
					//Check 64-bit machine for 32-bit subkey
					rk = Microsoft.Win32.Registry.LocalMachine;
					rk = rk.OpenSubKey("Software");		

					rk = rk.OpenSubKey("Wow6432Node");

					rk = rk.OpenSubKey("Velviza Systems");
				}

                rk = rk.OpenSubKey("FRS");
                _installPath = (string)rk.GetValue("InstallDir");
                // Two value names are accepted for the install directory. The second is read only
                // when the first is absent.
                if (_installPath == null)
                {
                    _installPath = (string)rk.GetValue("Install Path");
                }
                
            }
            catch
            {
                // After a registry failure the install path stays empty, and loading continues
                // with that path.
                MessageBox.Show("Error Reading registry for install path. Please Reinstall application.");
            }
			
			//If the file doesn't exist, load defaults
			if(!File.Exists(_installPath + "\\GPSSettings.dat"))
				LoadDefaults();
			else
			{
				//Read the file
				try
				{
					StreamReader sr = new StreamReader(_installPath + "\\GPSSettings.dat");
					string[] settings = new string[3];
					settings[0] = sr.ReadLine();
					settings[1] = sr.ReadLine();
					settings[2] = sr.ReadLine();
					sr.Close();
					//Select the appropriate info
					int index = comboBoxComPort.Items.IndexOf(settings[1]);
					comboBoxComPort.SelectedIndex = index;
					index = comboBoxBaudRate.Items.IndexOf(settings[2]);
					comboBoxBaudRate.SelectedIndex = index;
					// A line missing or not among the items selects nothing, so the defaults apply.
					if (comboBoxComPort.SelectedIndex < 0 || comboBoxBaudRate.SelectedIndex < 0)
						LoadDefaults();
				}
				catch(Exception)
				{
					// Any read error falls back to the defaults without a message.
					LoadDefaults();
				}
			}

            // Every branch above leaves both combo boxes with a selection, taken from the file or
            // from the defaults. Port index 1 gives "COM1".
            _gpsDevice.BaudRate = Convert.ToInt32(comboBoxBaudRate.SelectedItem.ToString());
            _gpsDevice.PortName = "COM" + comboBoxComPort.SelectedIndex;
            _gpsDevice.Parity = System.IO.Ports.Parity.None;
            _gpsDevice.StopBits = System.IO.Ports.StopBits.One;
            _gpsDevice.DtrEnable = false;
            _gpsDevice.RtsEnable = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // A failure only shows the message. The form stays open, so the user can change
                // the settings and press Connect.
                _gpsDevice.StartCollecting();

                Cursor.Current = Cursors.Default;
            }
            catch (GpsReaderException gpsReaderException)
            {
                MessageBox.Show(gpsReaderException.Message, "GPS Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
		}

		/// <summary>
		/// When GetConnectionSettings returns true, the detected values are read back from BaudRate
		/// and PortName and mirrored into the combo boxes.
		/// </summary>
		private void buttonAutoFind_Click(object sender, System.EventArgs e)
		{
		    try
		    {
		        Cursor.Current = Cursors.WaitCursor;
		        Cursor.Show();
		        // A successful search updates the device and the combo boxes only. Nothing is
		        // saved or reconnected until Connect is pressed.
		        if (_gpsDevice.GetConnectionSettings())
		        {
		            Cursor.Current = Cursors.Default;
		            MessageBox.Show("GPS Receiver Found! Press 'Connect' to apply settings change.", "GPS Found");
		            // If the detected speed is not one of the listed items, IndexOf gives -1 and
		            // the baud box is left with no selection.
		            int index = comboBoxBaudRate.Items.IndexOf(_gpsDevice.BaudRate.ToString());
		            comboBoxBaudRate.SelectedIndex = index;
                    // The number after "COM" in the detected port name is looked up among the
                    // port items, so "COM12" selects item "12".
                    index = comboBoxComPort.Items.IndexOf(_gpsDevice.PortName.Substring(3));
		            comboBoxComPort.SelectedIndex = index;
		        }
		        else
		        {
		            Cursor.Current = Cursors.Default;
		            MessageBox.Show("Unable to find a GPS Receiver!", "GPS Error", MessageBoxButtons.OK,
		                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		        }
		    }
		    catch (System.IO.IOException)
		    {
		        // An IOException during the search is reported the same way as a search that found
		        // nothing.
		        Cursor.Current = Cursors.Default;
		        MessageBox.Show("Unable to find a GPS Receiver!", "GPS Error", MessageBoxButtons.OK,
		                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		    }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when disposing is true and the container exists; base
			// disposal always runs.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the three tabs, the Connect and Exit menu items and the Load hook. The port list
		/// holds "0" to "20" in order, so each item's index equals its port number. The baud list
		/// runs from 115200 at index 0 down to 300 at index 8.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenuGpsSettings = new System.Windows.Forms.MainMenu();
			this.menuItemApply = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.tabControlGPS = new System.Windows.Forms.TabControl();
			this.tabPageTerminal = new System.Windows.Forms.TabPage();
			this.listBoxRawTerminal = new System.Windows.Forms.ListBox();
			this.labelTerminal = new System.Windows.Forms.Label();
			this.tabPageSettings = new System.Windows.Forms.TabPage();
			this.buttonAutoFindGPS = new System.Windows.Forms.Button();
			this.labelSettings = new System.Windows.Forms.Label();
			this.labelApplyInstructions = new System.Windows.Forms.Label();
			this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
			this.comboBoxComPort = new System.Windows.Forms.ComboBox();
			this.labelBaudRate = new System.Windows.Forms.Label();
			this.labelComPort = new System.Windows.Forms.Label();
			this.tabPageCurrentLocation = new System.Windows.Forms.TabPage();
			this.labelInDegrees = new System.Windows.Forms.Label();
			this.labelCurrentLocation = new System.Windows.Forms.Label();
			this.textBoxLongitude = new System.Windows.Forms.TextBox();
			this.textBoxLatitude = new System.Windows.Forms.TextBox();
			this.labelLongitude = new System.Windows.Forms.Label();
			this.labelLatitude = new System.Windows.Forms.Label();
			this.textBoxMode = new System.Windows.Forms.TextBox();
			this.labelMode = new System.Windows.Forms.Label();
			this.tabControlGPS.SuspendLayout();
			this.tabPageTerminal.SuspendLayout();
			this.tabPageSettings.SuspendLayout();
			this.tabPageCurrentLocation.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenuGpsSettings
			// 
			this.mainMenuGpsSettings.MenuItems.Add(this.menuItemApply);
			this.mainMenuGpsSettings.MenuItems.Add(this.menuItemExit);
			// 
			// menuItemApply
			// 
			this.menuItemApply.Text = "Connect";
			this.menuItemApply.Click += new System.EventHandler(this.menuItemApply_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// tabControlGPS
			// 
			this.tabControlGPS.Controls.Add(this.tabPageTerminal);
			this.tabControlGPS.Controls.Add(this.tabPageSettings);
			this.tabControlGPS.Controls.Add(this.tabPageCurrentLocation);
			this.tabControlGPS.Location = new System.Drawing.Point(0, 0);
			this.tabControlGPS.Name = "tabControlGPS";
			this.tabControlGPS.SelectedIndex = 0;
			this.tabControlGPS.Size = new System.Drawing.Size(320, 188);
			this.tabControlGPS.TabIndex = 0;
			// 
			// tabPageTerminal
			// 
			this.tabPageTerminal.Controls.Add(this.listBoxRawTerminal);
			this.tabPageTerminal.Controls.Add(this.labelTerminal);
			this.tabPageTerminal.Location = new System.Drawing.Point(0, 0);
			this.tabPageTerminal.Name = "tabPageTerminal";
			this.tabPageTerminal.Size = new System.Drawing.Size(320, 165);
			this.tabPageTerminal.Text = "Terminal";
			// 
			// listBoxRawTerminal
			// 
			this.listBoxRawTerminal.BackColor = System.Drawing.SystemColors.WindowText;
			this.listBoxRawTerminal.ForeColor = System.Drawing.SystemColors.Window;
			this.listBoxRawTerminal.Location = new System.Drawing.Point(7, 33);
			this.listBoxRawTerminal.Name = "listBoxRawTerminal";
			this.listBoxRawTerminal.Size = new System.Drawing.Size(306, 128);
			this.listBoxRawTerminal.TabIndex = 1;
			// 
			// labelTerminal
			// 
			this.labelTerminal.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.labelTerminal.Location = new System.Drawing.Point(7, 4);
			this.labelTerminal.Name = "labelTerminal";
			this.labelTerminal.Size = new System.Drawing.Size(100, 26);
			this.labelTerminal.Text = "Terminal";
			// 
			// tabPageSettings
			// 
			this.tabPageSettings.Controls.Add(this.buttonAutoFindGPS);
			this.tabPageSettings.Controls.Add(this.labelSettings);
			this.tabPageSettings.Controls.Add(this.labelApplyInstructions);
			this.tabPageSettings.Controls.Add(this.comboBoxBaudRate);
			this.tabPageSettings.Controls.Add(this.comboBoxComPort);
			this.tabPageSettings.Controls.Add(this.labelBaudRate);
			this.tabPageSettings.Controls.Add(this.labelComPort);
			this.tabPageSettings.Location = new System.Drawing.Point(0, 0);
			this.tabPageSettings.Name = "tabPageSettings";
			this.tabPageSettings.Size = new System.Drawing.Size(312, 162);
			this.tabPageSettings.Text = "Settings";
			// 
			// buttonAutoFindGPS
			// 
			this.buttonAutoFindGPS.Location = new System.Drawing.Point(216, 68);
			this.buttonAutoFindGPS.Name = "buttonAutoFindGPS";
			this.buttonAutoFindGPS.Size = new System.Drawing.Size(97, 28);
			this.buttonAutoFindGPS.TabIndex = 6;
			this.buttonAutoFindGPS.Text = "Auto Find GPS";
			this.buttonAutoFindGPS.Click += new System.EventHandler(this.buttonAutoFind_Click);
			// 
			// labelSettings
			// 
			this.labelSettings.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.labelSettings.Location = new System.Drawing.Point(7, 4);
			this.labelSettings.Name = "labelSettings";
			this.labelSettings.Size = new System.Drawing.Size(100, 26);
			this.labelSettings.Text = "Settings";
			// 
			// labelApplyInstructions
			// 
			this.labelApplyInstructions.Location = new System.Drawing.Point(3, 145);
			this.labelApplyInstructions.Name = "labelApplyInstructions";
			this.labelApplyInstructions.Size = new System.Drawing.Size(310, 20);
			this.labelApplyInstructions.Text = "Click 'Connect' to apply current settings.";
			// 
			// comboBoxBaudRate
			// 
			this.comboBoxBaudRate.Items.Add("115200");
			this.comboBoxBaudRate.Items.Add("57600");
			this.comboBoxBaudRate.Items.Add("38400");
			this.comboBoxBaudRate.Items.Add("19200");
			this.comboBoxBaudRate.Items.Add("9600");
			this.comboBoxBaudRate.Items.Add("4800");
			this.comboBoxBaudRate.Items.Add("2400");
			this.comboBoxBaudRate.Items.Add("1200");
			this.comboBoxBaudRate.Items.Add("300");
			this.comboBoxBaudRate.Location = new System.Drawing.Point(102, 94);
			this.comboBoxBaudRate.Name = "comboBoxBaudRate";
			this.comboBoxBaudRate.Size = new System.Drawing.Size(100, 22);
			this.comboBoxBaudRate.TabIndex = 3;
			// 
			// comboBoxComPort
			// 
			this.comboBoxComPort.Items.Add("0");
			this.comboBoxComPort.Items.Add("1");
			this.comboBoxComPort.Items.Add("2");
			this.comboBoxComPort.Items.Add("3");
			this.comboBoxComPort.Items.Add("4");
			this.comboBoxComPort.Items.Add("5");
			this.comboBoxComPort.Items.Add("6");
			this.comboBoxComPort.Items.Add("7");
			this.comboBoxComPort.Items.Add("8");
			this.comboBoxComPort.Items.Add("9");
			this.comboBoxComPort.Items.Add("10");
			this.comboBoxComPort.Items.Add("11");
			this.comboBoxComPort.Items.Add("12");
			this.comboBoxComPort.Items.Add("13");
			this.comboBoxComPort.Items.Add("14");
			this.comboBoxComPort.Items.Add("15");
			this.comboBoxComPort.Items.Add("16");
			this.comboBoxComPort.Items.Add("17");
			this.comboBoxComPort.Items.Add("18");
			this.comboBoxComPort.Items.Add("19");
			this.comboBoxComPort.Items.Add("20");
			this.comboBoxComPort.Location = new System.Drawing.Point(102, 49);
			this.comboBoxComPort.Name = "comboBoxComPort";
			this.comboBoxComPort.Size = new System.Drawing.Size(100, 22);
			this.comboBoxComPort.TabIndex = 2;
			// 
			// labelBaudRate
			// 
			this.labelBaudRate.Location = new System.Drawing.Point(14, 96);
			this.labelBaudRate.Name = "labelBaudRate";
			this.labelBaudRate.Size = new System.Drawing.Size(77, 20);
			this.labelBaudRate.Text = "Baud Rate:";
			this.labelBaudRate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelComPort
			// 
			this.labelComPort.Location = new System.Drawing.Point(14, 51);
			this.labelComPort.Name = "labelComPort";
			this.labelComPort.Size = new System.Drawing.Size(77, 20);
			this.labelComPort.Text = "Com Port:";
			this.labelComPort.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tabPageCurrentLocation
			// 
			this.tabPageCurrentLocation.Controls.Add(this.labelMode);
			this.tabPageCurrentLocation.Controls.Add(this.textBoxMode);
			this.tabPageCurrentLocation.Controls.Add(this.labelInDegrees);
			this.tabPageCurrentLocation.Controls.Add(this.labelCurrentLocation);
			this.tabPageCurrentLocation.Controls.Add(this.textBoxLongitude);
			this.tabPageCurrentLocation.Controls.Add(this.textBoxLatitude);
			this.tabPageCurrentLocation.Controls.Add(this.labelLongitude);
			this.tabPageCurrentLocation.Controls.Add(this.labelLatitude);
			this.tabPageCurrentLocation.Location = new System.Drawing.Point(0, 0);
			this.tabPageCurrentLocation.Name = "tabPageCurrentLocation";
			this.tabPageCurrentLocation.Size = new System.Drawing.Size(320, 165);
			this.tabPageCurrentLocation.Text = "Current Location";
			// 
			// labelInDegrees
			// 
			this.labelInDegrees.Location = new System.Drawing.Point(151, 11);
			this.labelInDegrees.Name = "labelInDegrees";
			this.labelInDegrees.Size = new System.Drawing.Size(100, 20);
			this.labelInDegrees.Text = "in degrees";
			// 
			// labelCurrentLocation
			// 
			this.labelCurrentLocation.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.labelCurrentLocation.Location = new System.Drawing.Point(7, 4);
			this.labelCurrentLocation.Name = "labelCurrentLocation";
			this.labelCurrentLocation.Size = new System.Drawing.Size(163, 20);
			this.labelCurrentLocation.Text = "Current Location";
			// 
			// textBoxLongitude
			// 
			this.textBoxLongitude.Location = new System.Drawing.Point(182, 81);
			this.textBoxLongitude.Name = "textBoxLongitude";
			this.textBoxLongitude.ReadOnly = true;
			this.textBoxLongitude.Size = new System.Drawing.Size(100, 21);
			this.textBoxLongitude.TabIndex = 1;
			// 
			// textBoxLatitude
			// 
			this.textBoxLatitude.Location = new System.Drawing.Point(38, 81);
			this.textBoxLatitude.Name = "textBoxLatitude";
			this.textBoxLatitude.ReadOnly = true;
			this.textBoxLatitude.Size = new System.Drawing.Size(100, 21);
			this.textBoxLatitude.TabIndex = 0;
			// 
			// labelLongitude
			// 
			this.labelLongitude.Location = new System.Drawing.Point(182, 60);
			this.labelLongitude.Name = "labelLongitude";
			this.labelLongitude.Size = new System.Drawing.Size(100, 44);
			this.labelLongitude.Text = "Longitude";
			this.labelLongitude.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLatitude
			// 
			this.labelLatitude.Location = new System.Drawing.Point(38, 60);
			this.labelLatitude.Name = "labelLatitude";
			this.labelLatitude.Size = new System.Drawing.Size(100, 44);
			this.labelLatitude.Text = "Latitude";
			this.labelLatitude.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// textBoxMode
			// 
			this.textBoxMode.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.textBoxMode.Location = new System.Drawing.Point(137, 126);
			this.textBoxMode.Name = "textBoxMode";
			this.textBoxMode.ReadOnly = true;
			this.textBoxMode.Size = new System.Drawing.Size(100, 21);
			this.textBoxMode.TabIndex = 8;
			// 
			// labelMode
			// 
			this.labelMode.Location = new System.Drawing.Point(84, 129);
			this.labelMode.Name = "labelMode";
			this.labelMode.Size = new System.Drawing.Size(47, 20);
			this.labelMode.Text = "Mode:";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(320, 188);
			this.ControlBox = false;
			this.Controls.Add(this.tabControlGPS);
			this.Menu = this.mainMenuGpsSettings;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Text = "GPS Settings";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.tabControlGPS.ResumeLayout(false);
			this.tabPageTerminal.ResumeLayout(false);
			this.tabPageSettings.ResumeLayout(false);
			this.tabPageCurrentLocation.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
