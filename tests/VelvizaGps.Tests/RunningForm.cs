using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Velviza.Gps;
using WinMobileGPSYieldMapper;
using Xunit;

namespace VelvizaGps.Tests
{
	/// <summary>
	/// Shows the program's window on the one window thread that all tests share, as Program runs
	/// it, noting the caption of each message box it shows and closing it.
	/// </summary>
	internal sealed class RunningForm : IDisposable
	{
		public const string InstallKey = @"Software\Velviza Systems\FRS";

		private static readonly Control WindowThread = StartWindowThread();
		private static readonly HashSet<Form> Dialogs = new HashSet<Form>();
		private static List<string> _captions = new List<string>();
		public readonly List<string> Captions = Watch();

		public RunningForm()
		{
			WindowThread.Invoke(new MethodInvoker(() =>
			{
				Form = new MainForm();
				Form.Show();
			}));
		}

		public MainForm Form { get; private set; }

		/// <summary>
		/// Gives the list that the captions of the message boxes shown from now on go to.
		/// </summary>
		public static List<string> Watch()
		{
			// The window thread that closes them starts with the first use.
			WindowThread.GetType();
			return _captions = new List<string>();
		}

		public bool IsClosed { get { return Form.IsDisposed; } }

		/// <summary>
		/// Writes the install directory where the installer puts it, with its GPSSettings.dat.
		/// </summary>
		public static string Install(string settings)
		{
			var installDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(installDir);
			File.WriteAllText(Path.Combine(installDir, "GPSSettings.dat"), settings);
			using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
			{
				key.SetValue("InstallDir", installDir);
			}
			return installDir;
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
		}

		public T OnWindow<T>(Func<T> function)
		{
			return (T)Form.Invoke(function);
		}

		public string Text(string control)
		{
			return OnWindow(() => Get<Control>(control).Text);
		}

		public void Click(string item)
		{
			Form.Invoke(new MethodInvoker(() =>
			{
				var menuItem = Get<object>(item) as MenuItem;
				if (menuItem != null)
				{
					menuItem.PerformClick();
				}
				else
				{
					Get<Button>(item).PerformClick();
				}
			}));
		}

		public void Dispose()
		{
			if (!Form.IsDisposed)
			{
				Form.Invoke(new MethodInvoker(Form.Close));
			}
			GpsData.Instance.StopCollecting();
			// The window subscribes for its lifetime and never unsubscribes; a later window or test
			// must not reach this one.
			GpsData.Instance.RawOutput -= Handler<EventHandler<GpsDataEventArgs>>("GpsDataOnReturnRawOutput");
			GpsData.Instance.CoordinateOutput -= Handler<EventHandler<GpsCoordinateEventArgs>>("GpsDataOnReturnCoordinateOutput");
			GpsData.Instance.ComLost -= Handler<EventHandler<SerialPortErrorEventArgs>>("GpsDataOnComLost");
		}

		private T Handler<T>(string method) where T : class
		{
			return Delegate.CreateDelegate(typeof(T), Form, method) as T;
		}

		private static Control StartWindowThread()
		{
			Control windowThread = null;
			var started = new ManualResetEvent(false);
			var thread = new Thread(() =>
			{
				windowThread = new Control();
				windowThread.CreateControl();
				var timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += (sender, e) => CloseDialogs();
				timer.Start();
				started.Set();
				Application.Run();
			}) { IsBackground = true };
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			started.WaitOne();
			return windowThread;
		}

		private static void CloseDialogs()
		{
			foreach (var dialog in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!(dialog is MainForm) && Dialogs.Add(dialog))
				{
					lock (_captions)
					{
						_captions.Add(dialog.Text);
					}
					dialog.BeginInvoke(new MethodInvoker(dialog.Close));
				}
			}
		}
	}
}
