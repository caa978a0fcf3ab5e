using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelreBex.DataInterpretation
{
	/// <summary>
	/// Hold the received raw byte data of th receiving device (ADMA or GNSS).
	/// </summary>
	public class ReceivedRawData
	{
		/// <summary>
		/// Raw bytes that have been received
		/// </summary>
		public ReadOnlyCollection<byte> Bytes { get; }
		/// <summary>
		/// Timestamp of the received
		/// </summary>
		public DateTime Timestamp { get; }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="rawData">received data</param>
		public ReceivedRawData(byte[] rawData)
		{
			this.Timestamp = DateTime.Now;
			// The wrapper does not copy the array. Changes to rawData stay visible through Bytes.
			this.Bytes = Array.AsReadOnly(rawData);
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="rawData">received data</param>
		/// <param name="timestamp">time stamp</param>
		public ReceivedRawData(DateTime timestamp, byte[] rawData)
		{
			this.Timestamp = timestamp;
			this.Bytes = Array.AsReadOnly(rawData);
		}

		/// <summary>
		/// Deep copy of the <see cref="ReceivedRawData"/>.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public ReceivedRawData DeepClone()
		{
			// Copying into a fresh array keeps the clone separate from the source buffer.
			var bytesCopy = new byte[this.Bytes.Count];
			this.Bytes.CopyTo(bytesCopy, 0);
			return new ReceivedRawData(this.Timestamp, bytesCopy);
		}
	}
}
