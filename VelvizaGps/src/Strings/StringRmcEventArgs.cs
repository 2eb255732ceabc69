/*
 * Carries one parsed StringRmc to event handlers; Data holds the reference passed to the
 * constructor and is set nowhere else.
 */
using System;

namespace Velviza.Gps.Strings
{
    public sealed class StringRmcEventArgs : EventArgs
    {
        private StringRmc _data;

        public StringRmcEventArgs(StringRmc data)
        {
            Data = data;
        }

        public StringRmc Data
        {
            get { return _data; }
            private set { _data = value; }
        }
    }
}
