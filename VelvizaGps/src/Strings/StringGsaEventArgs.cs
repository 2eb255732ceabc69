/*
 * Carries one parsed StringGsa to event handlers; Data holds the reference passed to the
 * constructor and is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringGsaEventArgs : EventArgs
    {
        private StringGsa _data;

        public StringGsaEventArgs(StringGsa data)
        {
            Data = data;
        }

        public StringGsa Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
