/*
 * Carries one parsed StringGll to event handlers; Data holds the reference passed to the
 * constructor and is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringGllEventArgs : EventArgs
    {
        private StringGll _data;

        public StringGllEventArgs(StringGll data)
        {
            Data = data;
        }

        public StringGll Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
