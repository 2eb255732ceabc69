/*
 * Carries one parsed StringGga to event handlers; Data holds the reference passed to the
 * constructor and is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringGgaEventArgs : EventArgs
    {
        private StringGga _data;

        public StringGgaEventArgs(StringGga data)
        {
            Data = data;
        }

        public StringGga Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
