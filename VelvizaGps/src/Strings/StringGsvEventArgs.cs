/*
 * Carries one StringGsv to event handlers; Data holds the reference passed to the constructor and
 * is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringGsvEventArgs : EventArgs
    {
        private StringGsv _data;

        public StringGsvEventArgs(StringGsv data)
        {
            Data = data;
        }

        public StringGsv Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
