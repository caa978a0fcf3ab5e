/*
 * Pairs a received byte message with the local clock time at which this object was built. Bytes is
 * a read-only wrapper over the caller's array, not a copy, so later changes to that array show
 * through.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using AlteFen.Extensions;

namespace AlteFen.DataInterpretation
{
    public class ReceivedRawData
    {
        public ReadOnlyCollection<byte> Bytes { get; }
        public DateTime Timestamp { get; }

        public ReceivedRawData(byte[] rawData)
        {
            this.Timestamp = DateTime.Now;
            this.Bytes = Array.AsReadOnly(rawData);
        }
    }
}
