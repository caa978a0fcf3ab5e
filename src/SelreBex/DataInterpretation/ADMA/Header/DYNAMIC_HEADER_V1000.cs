using System.Runtime.InteropServices;

namespace SelreBex.DataInterpretation.ADMA.Header
{
    /// <summary>
    /// Dynamic part of a packet header of version 1.0.0.0, following the static part; only ADMA
    /// messages carry it. Each packet carries one slice of the device configuration.
    /// The configuration format is not announced; its four bytes are reserved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DYNAMIC_HEADER_V1000
    {
        public uint ConfigId;

        public uint Reserved;

        /// <summary>
        /// Configuration version, least significant element first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] ConfigVersion;

        public uint ConfigSize;

        /// <summary>
        /// Offset of this slice within the configuration.
        /// </summary>
        public uint ByteOffset;

        public uint SliceSizeInByte;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SliceData;
    }
}
