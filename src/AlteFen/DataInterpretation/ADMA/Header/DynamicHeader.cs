using System;
using System.Collections.Generic;
using AlteFen.BinaryConverter;

namespace AlteFen.DataInterpretation.ADMA.Header
{
    public class DynamicHeader
    {

        public Version ConfigVersion { get; private set; } = new Version(0, 0, 0, 0);
        public uint ConfigId { get; private set; }
        public Version DynamicHeaderVersion { get; private set; } = new Version(0, 0, 0, 0);
        /// <summary>
        /// ConfigFormat maybe not in GSMatic Version 1.0.0.0
        /// </summary>
        public ConfigFormat ConfigFormat { get; private set; }
        public uint ConfigSize { get; private set; }
        public uint ByteOffset { get; private set; }
        public uint SliceSizeInByte { get; private set; }
        byte[] _sliceData;
        /// <summary>
        /// Returns a copy each time, so callers cannot change the stored slice bytes.
        /// </summary>
        public byte[] SliceData
        {
            get
            {
                return (byte[])_sliceData.Clone();
            }
        }

        /// <summary>
        /// Sizes come from the marshalled struct layouts. They serve both as the length check and
        /// as the number of bytes copied.
        /// </summary>
        static readonly Dictionary<Version, int> _dynamicHeaderSizes = new Dictionary<Version, int>()
        {
            {new Version("1.0.0.0"),System.Runtime.InteropServices.Marshal.SizeOf(typeof(HEADER_DYNAMIC1000))},
            {new Version("1.0.1.0"),System.Runtime.InteropServices.Marshal.SizeOf(typeof(HEADER_DYNAMIC1010))}
        };

        public DynamicHeader(Version headerVersion, ReceivedRawData rawData)
        {
            DynamicHeaderVersion = headerVersion;
            if (rawData.Bytes.Count >= StaticHeader.STATICHEADERSIZE + _dynamicHeaderSizes[DynamicHeaderVersion])
            {
                byte[] bytesHeaderDynamic = copyDynamicHeaderBytes(rawData);
                extractProperties(bytesHeaderDynamic);
            }
            else
            {
                throw new Exceptions.RawDataIncompleteException();
            }
        }

        byte[] copyDynamicHeaderBytes(ReceivedRawData rawData)
        {
            byte[] tempArray = new byte[rawData.Bytes.Count];
            rawData.Bytes.CopyTo(tempArray, 0);
            byte[] headerByteArray = new byte[_dynamicHeaderSizes[DynamicHeaderVersion]];
            // The dynamic header starts right after the static header, at offset STATICHEADERSIZE.
            Buffer.BlockCopy(tempArray, StaticHeader.STATICHEADERSIZE, headerByteArray, 0, _dynamicHeaderSizes[DynamicHeaderVersion]);
            return headerByteArray;
        }

        void extractProperties(byte[] bytesHeaderDynamic)
        {
            // Version.ToString on a four-part version gives the dotted form matched by the cases.
            // Both dictionary keys have a case, so every version that passed the size lookup is
            // handled.
            switch (string.Format("{0}", DynamicHeaderVersion))
            {
                case "1.0.0.0":
                    HEADER_DYNAMIC1000 headerStruct1000 = StructConverter.CopyByteArrayToStruct<HEADER_DYNAMIC1000>(bytesHeaderDynamic);
                    ConfigId = headerStruct1000.ConfigId;
                    ConfigFormat = ConfigFormat.Binary;
                    // Version bytes are stored lowest part first, so index 3 becomes Major: bytes
                    // {4,3,2,1} read as 1.2.3.4.
                    ConfigVersion = new Version(headerStruct1000.ConfigVersion[3], headerStruct1000.ConfigVersion[2],
                        headerStruct1000.ConfigVersion[1], headerStruct1000.ConfigVersion[0]);
                    ConfigSize = headerStruct1000.ConfigSize;
                    ByteOffset = headerStruct1000.ByteOffset;
                    SliceSizeInByte = headerStruct1000.SliceSizeInByte;
                    _sliceData = headerStruct1000.SliceData;
                    break;
                case "1.0.1.0":
                    HEADER_DYNAMIC1010 headerStruct1010 = StructConverter.CopyByteArrayToStruct<HEADER_DYNAMIC1010>(bytesHeaderDynamic);
                    ConfigId = headerStruct1010.ConfigId;
                    ConfigFormat = (ConfigFormat)(int)headerStruct1010.ConfigFormat;
                    ConfigVersion = new Version(headerStruct1010.ConfigVersion[3], headerStruct1010.ConfigVersion[2],
                        headerStruct1010.ConfigVersion[1], headerStruct1010.ConfigVersion[0]);
                    ConfigSize = headerStruct1010.ConfigSize;
                    ByteOffset = headerStruct1010.ByteOffset;
                    SliceSizeInByte = headerStruct1010.SliceSizeInByte;
                    _sliceData = headerStruct1010.SliceData;
                    break;
            }
        }
    }
}
