/*
 * Carries the power state code raised by PowerNotification as an integer.
 */
using System;

namespace Velviza.Gps
{
    public class PowerNotificationEventArgs : EventArgs
    {
        public int Code { get; private set; }

        public PowerNotificationEventArgs(int code)
        {
            Code = code;
        }
    }
}
