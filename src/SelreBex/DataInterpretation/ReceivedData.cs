using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Class to hold received byte data with the timestamp of the received data.
    /// </summary>
    public class ReceivedData
    {
        /// <summary>
        /// Received byte array
        /// </summary>
        public ReadOnlyCollection<byte> ReceivedBytes { get; }
        /// <summary>
        /// Timestamp of reception
        /// </summary>
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        #region Constructors
        /// <summary>
        /// Factory to create a <see cref="ReceivedData"/> class.
        /// </summary>
        /// <param name="rawData">Received byte array</param>
        public ReceivedData(byte[] rawData)
        {
            TimeStamp = DateTime.Now;
            // Array.AsReadOnly wraps the array without copying it, so later writes to rawData show
            // through.
            ReceivedBytes = Array.AsReadOnly(rawData);
		}
        /// <summary>
        /// Factory to create a <see cref="ReceivedData"/> class.
        /// </summary>
        /// <param name="timestamp">Timestamp of reception</param>
        /// <param name="rawData">Received byte array</param>
        public ReceivedData(DateTime timestamp, byte[] rawData)
        {
            TimeStamp = timestamp;
            ReceivedBytes = Array.AsReadOnly(rawData);
		}
        #endregion

        /// <summary>
        /// Deep copy of the <see cref="ReceivedData"/>.
        /// </summary>
        /// <returns>Cloned object.</returns>
        public ReceivedData DeepClone()
        {
            // A new array is filled here, so the clone shares no bytes with the source.
            byte[] rawDataClone = new byte[ReceivedBytes.Count];
            ReceivedBytes.CopyTo(rawDataClone, 0);

            return new ReceivedData(this.TimeStamp, rawDataClone);
		}
	}
}
