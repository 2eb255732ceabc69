/*
 * Watches for device power changes and turns them into resume and suspend callbacks. The
 * constructor opens a read-access message queue through NativeMethods and registers it for power
 * notifications, but nothing is read until Start launches a background thread running
 * InterceptMessages. That thread waits on the queue, decodes the code held at bytes 4 to 7 of each
 * message and invokes OnResume or OnSuspend on itself, not on a UI thread. Stop sets the shared
 * _done flag that the loop checks and then waits for the thread to end.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Velviza.Gps.Native;

namespace Velviza.Gps
{
    public sealed class PowerNotification
    {
        /// <summary>
        /// Values compared against the code decoded from each queued message; only On and Suspend
        /// raise events.
        /// </summary>
        public enum PowerState
        {
            On = 0x10000,
            Off = 0x20000,
            Critical = 0x40000,
            Boot = 0x80000,
            Idle = 0x100000,
            Suspend = 0x200000,
            Unattended = 0x400000,
            Reset = 0x800000,
            UserIdle = 0x1000000,
            Password = 0x10000000,
        }

        private readonly IntPtr _queuePointer = IntPtr.Zero;
        private readonly Thread _queueThread;
        /// <summary>
        /// Set by Stop and checked on each loop pass, which the 1000 ms wait timeout keeps coming
        /// even when no messages arrive.
        /// </summary>
        private bool _done;

        public EventHandler<PowerNotificationEventArgs> OnResume;
        public EventHandler<PowerNotificationEventArgs> OnSuspend;


        public PowerNotification()
        {
            // Create our message queue.
            var queueOptions = new MessageQueueOptions
            {
                Size = (uint)Marshal.SizeOf(typeof(MessageQueueOptions)),
                Flags = 0x00000000,
                MaxMessages = 20,
                MaxMessage = 10000,
                ReadAccess = true
            };
            _queuePointer = NativeMethods.CreateMsgQueue("Power Notification Queue", ref queueOptions);

            // Register the power notification.
            NativeMethods.RequestPowerNotifications(_queuePointer, uint.MaxValue);

            
            // Listen for the notifications on a different thread.
            _queueThread = new Thread(InterceptMessages);
        }

        public void Start()
        {
            _queueThread.Start();
        }

        public void Stop()
        {
            _done = true;
            // Gives the loop up to 3 seconds to notice _done before the thread is aborted.
            if (!_queueThread.Join(3000))
            {
                try
                {
                    _queueThread.Abort();
                }
                catch (ThreadAbortException) { }
            }
        }

        /// <summary>
        /// Reads power notifications from the queue and raises the resume and suspend events.
        /// </summary>
        private void InterceptMessages()
        {
            var data = new byte[10000];
            uint bytesRead = 0;
            uint flags = 0;
            
            try
            {
                while (!_done)
                {
                    // Wait for notification.
                    var number = NativeMethods.WaitForSingleObject(_queuePointer, 1000);
                    

                    // Most likely.
                    if (number == 0)
                    {
                        // Reached only after the wait returns 0, the signaled result, so a message
                        // is expected to be waiting for this read with a timeout of -1.
                        NativeMethods.ReadMsgQueue(_queuePointer, data, (uint)data.Length, ref bytesRead, -1, ref flags);
                        var code = ConvertByteArray(data, 4);

                        // Codes other than 0, On and Suspend fall out of the switch, and the loop
                        // waits again.
                        switch (code)
                        {
                            case 0:
                                continue;

                            case (int)PowerState.On:
                                if (OnResume != null)
                                {
                                    // Runs on the listener thread, so handlers that touch controls
                                    // have to marshal to the UI thread themselves.
                                    OnResume(this, new PowerNotificationEventArgs((int)PowerState.On));
                                }
                                continue;

                            case (int)PowerState.Suspend:
                                if (OnSuspend != null)
                                {
                                    OnSuspend(this, new PowerNotificationEventArgs((int)PowerState.Suspend));
                                }
                                continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown once Stop has set _done, such as from the abort, are swallowed
                // without a message.
                if (!_done)
                {
                    MessageBox.Show("Got exception: " + ex);
                }
            }
        }

        /// <summary>
        /// Reads a little-endian 32-bit integer from the array at the given offset.
        /// </summary>
        private static int ConvertByteArray(byte[] array, int offset)
        {
            var result = 0;
            result += array[offset];
            // Little-endian: bytes 00 00 01 00 at offsets 4 to 7 give 0 + 0 + 1*65536 + 0 = 65536,
            // which is PowerState.On.
            result += array[offset + 1] * 256;
            result += array[offset + 2] * 65536;
            result += array[offset + 3] * 16777216;

            return result;
        }
    }
}
