/*
 * Carries a serial port error message as a string for event handlers.
 */
using System;

namespace Velviza.Gps
{
    public sealed class SerialPortErrorEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public SerialPortErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
