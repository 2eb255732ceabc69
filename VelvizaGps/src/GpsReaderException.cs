using System;

namespace Velviza.Gps
{
	/// <summary>
	/// The exception that is thrown when the serial port cannot be accessed.
	/// </summary>
	public sealed class GpsReaderException : Exception
	{
		/// <summary>
		/// Constructor that builds this object with the specified message.
		/// </summary>
		/// <param name="message"></param>
		public GpsReaderException(string message) : base(message) { }

		/// <summary>
		/// Constructor that builds this object with the specified message and the
		/// inner exception thrown.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public GpsReaderException(string message, Exception innerException) : base(message, innerException) { }
	}
}
