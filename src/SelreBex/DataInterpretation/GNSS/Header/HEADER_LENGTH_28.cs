using System.Runtime.InteropServices;

namespace SelreBex.DataInterpretation.GNSS.Header
{
	/// <summary>
	/// The 28-byte little-endian header of a GNSS binary log, as it lies in the message.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct HEADER_LENGTH_28
	{
		/// <summary>
		/// Sync bytes AA 44 12.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public byte[] GNSS_SYNC;

		/// <summary>
		/// Length of the header in bytes (28).
		/// </summary>
		public byte HEAD_LENGTH;

		public ushort MESSAGE_ID;

		public byte MESSAGE_TYPE;

		public byte PORT_ADDRESS;

		/// <summary>
		/// Length of the message after the header, without the CRC.
		/// </summary>
		public ushort MESSAGE_LENGTH;

		public ushort SEQUENCE;

		public byte IDLE_TIME;

		public byte TIME_STATUS;

		public ushort GNSS_WEEK;

		/// <summary>
		/// Milliseconds of the GNSS week.
		/// </summary>
		public int GNSS_MS;

		public uint RECEIVER_STATUS;

		public ushort RESERVED;

		public ushort RECEIVER_SW_VERSION;
	}
}
