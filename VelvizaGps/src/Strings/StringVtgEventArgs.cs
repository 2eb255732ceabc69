/*
 * Carries one parsed StringVtg to event handlers; Data holds the reference passed to the
 * constructor and is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringVtgEventArgs : EventArgs
    {
        private StringVtg _data;

        public StringVtgEventArgs(StringVtg data)
        {
            Data = data;
        }

        public StringVtg Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
