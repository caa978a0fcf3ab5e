using SelreBex.DataInterpretation.GNSS;
using System;

namespace SelreBex.DataInterpretation.GNSS.Header
{
	/// <summary>
	/// Header of the GNSSBINHeader protocol
	/// </summary>
	public class GNSSBINHeader
	{
		#region Properties
		/// <summary>
		/// SYNC name of the NMEA protocol. 
		/// </summary>
		public string GNSS_Sync { get; private set; } = string.Empty;

		/// <summary>
		/// Length of the GNSSBINHeader
		/// </summary>
		public int HeaderLength { get; private set; } = 0;
		/// <summary>
		/// ID of the GNSSBINHeader
		/// </summary>
		public NMEAMessageID MessageID { get; private set; } = NMEAMessageID.NONE;

		/// <summary>
		/// Length of the message
		/// </summary>
		public int MessageLength { get; private set; } = 0;
		/// <summary>
		/// GNSS week time 
		/// </summary>
		public int GNSSWeek { get; private set; } = 0;
		/// <summary>
		/// GNSS millisecond time
		/// </summary>
		public Int64 GNSSMS { get; private set; } = 0;

        #endregion

        /// <summary>
        /// Constructor to set the header information of a received GNSSBIN message
        /// </summary>
        /// <param name="data">array with length min 4 bytes</param>
        public GNSSBINHeader(byte[] data)
		{
			// Fewer than 4 bytes leaves every property at its default, so MessageID stays NONE.
			if (data.Length < 4)
			{
				return;
			}

			// Check sync bytes
			if (0xAA != data[0] ||
				0x44 != data[1] ||
				0x12 != data[2])
			{
				return;
			}

			// Check header length
			if (data[3] == 28)
			{
				extractPropertiesHeaderLength28(data);
				return;
			}
		}

		private void extractPropertiesHeaderLength28(byte[] data)
		{
			// The array must be exactly 28 bytes, because the struct copy maps it one to one.
			if (data.Length != 28)
			{
				return;
			}

			// The field layout depends on HEADER_LENGTH_28 and matches the byte order of the
			// received data.
			HEADER_LENGTH_28 headerStruct = StructConverter.CopyByteArrayToStruct<HEADER_LENGTH_28>(data);

			this.GNSS_Sync = BitConverter.ToString(headerStruct.GNSS_SYNC);
			this.HeaderLength = headerStruct.HEAD_LENGTH;
			this.MessageID = (NMEAMessageID)headerStruct.MESSAGE_ID;
			this.MessageLength = headerStruct.MESSAGE_LENGTH;
			this.GNSSWeek = headerStruct.GNSS_WEEK;
			this.GNSSMS = headerStruct.GNSS_MS;
		}

	}
}
