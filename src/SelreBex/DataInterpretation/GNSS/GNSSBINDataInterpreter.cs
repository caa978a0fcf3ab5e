using SelreBex.DataInterpretation.GNSS.Header;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelreBex.DataInterpretation.GNSS
{
	/// <summary>
	/// INS.BIN data interpreter
	/// </summary>
	public class GNSSBINDataInterpreter : DataInterpreter<GNSSDataSample>
	{
		/// <summary>
		/// A message counts as found only where these three bytes appear in this order.
		/// GNSSBINHeader checks the same bytes.
		/// </summary>
		private readonly byte[] SYNC_BYTES = new byte[3] { 0xAA, 0x44, 0x12 };
		/// <summary>
		/// This is the one byte after the sync bytes that holds the header length.
		/// </summary>
		private readonly int HEADER_LENGTH_COUNT_BYTE = 1;
		/// <summary>
		/// Each message ends with a 4-byte CRC32, which is counted into the sample length.
		/// </summary>
		private readonly int CRC32_LENGTH_COUNT_BYTE = 4;

		/// <summary>
		/// Lock object to prevent multi threading issues
		/// </summary>
		private Object _lockSeekDataSamples = new object();

		/// <summary>
		/// Not implemented for the INS.BIN data interpreter.
		/// </summary>
		/// <param name="rawData"></param>
		public override GNSSDataSample CreateDataSample(Stream rawData)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented, since this is only valid for 
		/// <see cref="SerialDataInterpreter"/> (exclusive).
		/// </summary>
		internal override GNSSDataSample CreateDataSample(ReceivedData data)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented for the INS.BIN data interpreter.
		/// </summary>
		/// <param name="data">Received byte array to parse</param>
		public override GNSSDataSample CreateDataSample(Byte[] data)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented for the INS.BIN data interpreter.
		/// </summary>
		/// <param name="data">Received string to parse</param>
		internal override GNSSDataSample CreateDataSample(string data)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented, since this is only valid for 
		/// <see cref="SerialDataInterpreter"/> (exclusive).
		/// </summary>
		internal override void CreateMultiDataSample(Byte[] data)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented, since this is only valid for 
		/// <see cref="SerialDataInterpreter"/> (exclusive).
		/// </summary>
		internal override void CreateMultiDataSample(string data)
		{
			throw new NotImplementedException();
		}

		internal override void CreateMultiDataSample(ReceivedData data)
		{
			// Buffer growth and the rescan run under one lock, so concurrent receives cannot
			// interleave their bytes or their timestamp ranges.
			lock (_lockSeekDataSamples)
			{
				if (_rawDataBytes == null)
				{
					// On the first chunk the bytes are copied, so the buffer does not alias the
					// caller's collection.
					_rawDataBytes = new byte[data.ReceivedBytes.Count];
					data.ReceivedBytes.CopyTo(_rawDataBytes, 0);
					// Inclusive index range: 10 received bytes map to 0..9.
					_timeStampCollection.Add(new TimeStampRange(0, data.ReceivedBytes.Count - 1, data.TimeStamp));
				}
				else
				{
					// Each new range continues right after the previous end. Example: previous end
					// 9 plus 5 new bytes gives 10..14.
					_timeStampCollection.Add(new TimeStampRange(_timeStampCollection[^1].IndexEnd + 1, _timeStampCollection[^1].IndexEnd + data.ReceivedBytes.Count, data.TimeStamp));
					_rawDataBytes = _rawDataBytes.Concat(data.ReceivedBytes).ToArray();
				}

				seekDataSamples();
			}
		}

		private void seekDataSamples()
		{
			int LastIndex = 0;

			// The loop stops early enough that the sync bytes and the length byte always fit.
			// Example: 10 bytes in the buffer allows Index up to 5.
			for (int Index = 0; Index <= _rawDataBytes.Length - SYNC_BYTES.Length - HEADER_LENGTH_COUNT_BYTE - 1; Index++)
			{
				if (sequenceEqual(_rawDataBytes, Index, SYNC_BYTES))
				{
					// The length is read from the byte right after the sync bytes, so it lies in
					// 0..255.
					int headerLength = _rawDataBytes[Index + SYNC_BYTES.Length];

					// Buffer to short to parse header
					if (Index + headerLength > _rawDataBytes.Length)
					{
						LastIndex = Index;
						break;
					}

					byte[] header = new byte[headerLength];
					Array.Copy(_rawDataBytes, Index, header, 0, headerLength);

					var headerGECKO = new GNSSBINHeader(header);

					// A header not recognised as a 28-byte header has MessageID NONE. The scan
					// then moves on one byte.
					if (headerGECKO.MessageID == NMEAMessageID.NONE)
					{
						continue;
					}

					// Example: a 28-byte header plus 100 message bytes plus a 4-byte CRC gives 132
					// bytes.
					int sampleLength = headerLength + headerGECKO.MessageLength + CRC32_LENGTH_COUNT_BYTE;

					// Take out timestamp from timestamp range collection. A message may end on the
					// buffer's last byte.
					if (Index + sampleLength <= _rawDataBytes.Length)
					{
						byte[] sampleBytes = new byte[sampleLength];

						Array.Copy(_rawDataBytes, Index, sampleBytes, 0, sampleLength);

						var dataSample = new GNSSDataSample(headerGECKO);

						// This local time is used only if no range ends at or after Index.
						DateTime timestamp = DateTime.Now;

						foreach (var range in _timeStampCollection)
						{
							// The ranges are in ascending order, so the first range whose end
							// reaches Index holds the message's first byte.
							if (range.IndexEnd >= Index)
							{
								timestamp = range.TimeStamp;
								break;
							}
						}

						dataSample.SetRawData(new ReceivedData(timestamp, sampleBytes));

						_sampleQueue.Enqueue(dataSample);

						// The rest kept for the next call starts after the queued message, also
						// when the loop ends before it scans the bytes that follow.
						LastIndex = Index + sampleLength;

						// Together with the loop's ++, this jumps to the first byte after the
						// message.
						Index += sampleLength - 1;
					}
					else
					{
						LastIndex = Index;
						break;
					}
				}
				else
				{
					// Without a match, the rest always starts at the last scanned position and
					// drops the bytes before it.
					LastIndex = Index;
				}
			}


			// Rest data in received buffer
			int restDataLength = _rawDataBytes.Length - LastIndex;

			// Bytes from LastIndex onward are kept for the next call, so a message split across
			// chunks can be joined.
			if (restDataLength >= 1)
			{
				byte[] newRawDataBuffer = new byte[restDataLength];

				Array.Copy(_rawDataBytes, LastIndex, newRawDataBuffer, 0, restDataLength);

				// Set rest raw data buffer
				_rawDataBytes = newRawDataBuffer;

				// Resort timestamp range collection
				_timeStampCollection.ForEach(st => { st.SubOffset(LastIndex); });

				List<TimeStampRange> remainingRanges = new();

				foreach (var timestampRange in _timeStampCollection)
				{
					// Take not negative indices
					if (!timestampRange.IsIndexNegative)
					{
						remainingRanges.Add(timestampRange);
					}
				}

				// Only the ranges that still reach into the kept rest stay.
				_timeStampCollection = remainingRanges;

				// A range that started before the cut is clamped to begin at index 0.
				_timeStampCollection[0].IndexBegin = _timeStampCollection[0].IndexBegin < 0 ? 0 : _timeStampCollection[0].IndexBegin;
				return;
			}

			// Clear data buffer and ranges; the queued samples stay for the caller.
			_rawDataBytes = null;
			_timeStampCollection.Clear();
		}

		private bool sequenceEqual(byte[] data, int startIndex, byte[] toCompare)
		{
			if (startIndex + toCompare.Length >= data.Length)
			{
				return false;
			}

			for (int i = 0; i < toCompare.Length; i++)
			{
				if (data[startIndex + i] != toCompare[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
