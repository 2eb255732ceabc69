/*
 * Checks that PowerNotification raises OnSuspend and OnResume for power broadcasts written into a
 * named message queue, with the posted flags as each event's Code, and raises nothing for zero
 * flags or after Stop.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Velviza.Gps;
using Velviza.Gps.Native;
using Xunit;

namespace VelvizaGps.Tests
{
	public class PowerNotificationTests
	{
		/// <summary>
		/// Power-state flag values posted in the broadcast and expected back in each event's Code.
		/// </summary>
		private const int On = 0x10000;
		private const int Suspend = 0x200000;

		[DllImport("coredll.dll")]
		private static extern bool WriteMsgQueue(IntPtr messageQueue, byte[] buffer, uint dataSize, int timeout, uint flags);

		[Fact]
		public void SuspendAndResumeBroadcastsRaiseTheirEvents()
		{
			var suspended = new ManualResetEvent(false);
			var resumed = new ManualResetEvent(false);
			var codes = new int[2];
			var captions = RunningForm.Watch();
			var power = new PowerNotification();
			power.OnSuspend += (sender, e) => { codes[0] = e.Code; suspended.Set(); };
			power.OnResume += (sender, e) => { codes[1] = e.Code; resumed.Set(); };
			power.Start();
			try
			{
				PostPowerBroadcast(Suspend);
				PostPowerBroadcast(On);

				// Suspend is posted before On; each event gets up to 3000 ms, the codes must match
				// in that order, and no message caption may appear.
				Assert.True(suspended.WaitOne(3000));
				Assert.True(resumed.WaitOne(3000));
				Assert.Equal(new[] { Suspend, On }, codes);
				Assert.Empty(captions);
			}
			finally
			{
				power.Stop();
			}
		}

		[Fact]
		public void NothingIsRaisedForNoFlagsNorAfterStop()
		{
			var raised = new ManualResetEvent(false);
			var power = new PowerNotification();
			power.OnSuspend += (sender, e) => raised.Set();
			power.Start();

			// Zero flags mark neither state, so no suspend event may arrive within 1500 ms; after
			// Stop even a suspend flag must raise nothing.
			PostPowerBroadcast(0);
			Assert.False(raised.WaitOne(1500));

			power.Stop();
			PostPowerBroadcast(Suspend);
			Assert.False(raised.WaitOne(1500));
		}

		/// <summary>
		/// Posts what the system posts to the queue: the message PBT_TRANSITION, the power-state
		/// flags, the length of the state's name and the name.
		/// </summary>
		private static void PostPowerBroadcast(int flags)
		{
			// The state name in UTF-16 with its terminating null; its byte length goes into the
			// header.
			var name = System.Text.Encoding.Unicode.GetBytes("suspend\0");
			// Three 4-byte integers of header, then the name: for "suspend\0" that is 12 + 16 = 28
			// bytes.
			var message = new byte[12 + name.Length];
			BitConverter.GetBytes(1).CopyTo(message, 0);
			BitConverter.GetBytes(flags).CopyTo(message, 4);
			BitConverter.GetBytes(name.Length).CopyTo(message, 8);
			name.CopyTo(message, 12);
			var options = new MessageQueueOptions
			{
				Size = (uint)Marshal.SizeOf(typeof(MessageQueueOptions)),
				MaxMessages = 20,
				MaxMessage = 10000
			};
			// Opens the named queue with room for 20 messages of up to 10000 bytes each; the write
			// then uses a time-out of 0, so it does not wait for space.
			var queue = NativeMethods.CreateMsgQueue("Power Notification Queue", ref options);

			Assert.True(WriteMsgQueue(queue, message, (uint)message.Length, 0, 0));
		}
	}
}
