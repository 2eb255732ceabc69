using System.Runtime.InteropServices;

namespace Velviza.Gps.Native
{
    /// <summary>
    /// Sequential layout keeps the field order the native call reads. Set Size to Marshal.SizeOf of
    /// this struct before use. bool marshals as a 4-byte Win32 BOOL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MessageQueueOptions
    {
        /// <summary>
        /// Size of the MSGQUEUEOPTIONS structure, in bytes. 
        /// </summary>
        public uint Size;
        /// <summary>
        /// Message queue options. The following option is supported for Read access; MSGQUEUE_FLAG_BLOCKING - The message queue will block all reads.
        /// </summary>
        public uint Flags;
        /// <summary>
        /// Maximum number of messages in the queue.
        /// </summary>
        public uint MaxMessages;
        /// <summary>
        /// Maximum size of a single message in the queue.
        /// </summary>
        public uint MaxMessage;
        /// <summary>
        /// Access mode for the queue. FALSE—Open a queue for writing. TRUE—Open a queue for reading.
        /// </summary>
        public bool ReadAccess;
    }
}
