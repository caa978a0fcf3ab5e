using System.Runtime.InteropServices;

namespace SelreBex.DataInterpretation.ADMA.Header
{
    /// <summary>
    /// Static part of a packet header of version 1.0.1.0, little-endian, as it lies in the packet.
    /// The layout is that of version 1.0.0.0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    internal struct STATIC_HEADER_V1010
    {
        /// <summary>
        /// Four ASCII bytes naming the message type, e.g. "GBIN".
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SelreBexID;

        /// <summary>
        /// Header version, least significant element first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] HeaderVersion;

        public int FormatID;

        /// <summary>
        /// Format version, least significant element first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] FormatVersion;

        public uint Reserved;

        public uint SerialNumber;

        /// <summary>
        /// Device alias, one byte per char, padded with NUL.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] Alias;
    }
}
