/*
 * Declares Windows CE coredll.dll functions for platform invoke. They cover creating and reading a
 * message queue configured by MessageQueueOptions, asking for power notifications on such a queue,
 * waiting on a handle and resetting the system idle timer. ReadMsgQueue fills a buffer the caller
 * supplies and returns the byte count and flags through its ref parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace Velviza.Gps.Native
{
    public static class NativeMethods
    {
        [DllImport("coredll.dll")]
        public static extern IntPtr RequestPowerNotifications(IntPtr messageQueue, uint flags);

        [DllImport("coredll.dll")]
        public static extern uint WaitForSingleObject(IntPtr singleObject, int waitTime);

        [DllImport("coredll.dll", EntryPoint = "CreateMsgQueue")]
        public static extern IntPtr CreateMsgQueue(string name, ref MessageQueueOptions options);

        [DllImport("coredll.dll", EntryPoint = "ReadMsgQueue")]
        public static extern bool ReadMsgQueue(IntPtr messageQueue, byte[] messageBuffer, uint messageBufferSize,
                                               ref uint numberOfBytesRead, int timeout, ref uint flags);

        [DllImport("coredll.dll", EntryPoint = "SystemIdleTimerReset")]
        public static extern int SystemIdleTimerReset();
    }
}
