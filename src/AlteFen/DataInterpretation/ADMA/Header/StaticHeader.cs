/*
 * Reads the fixed-size header at the start of a received message: message type, header version,
 * format ID and version, serial number and alias. The raw bytes are mapped onto STATIC_HEADER
 * through StructConverter and then converted field by field. The header version decides the
 * DynamicHeader layout, and the format ID and version pick the message format.
 */
using System;
using System.Text;
using AlteFen.BinaryConverter;

namespace AlteFen.DataInterpretation.ADMA.Header
{

    /// <summary>
    /// Includes static header information and parsed identifer for
    /// Dataformat, Message and Dynamic Header Version
    /// </summary>
    internal class StaticHeader
    {
        /// <summary>
        /// Worked out once from the marshalled struct layout. DynamicHeader also uses it as the
        /// offset where the dynamic header begins.
        /// </summary>
        public static readonly int STATICHEADERSIZE = System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER));

        public MessageTypeID SelreBexID { get; private set; }
        public Version HeaderVersion { get; private set; }
        public FormatID FormatID { get; private set; }
        /// <summary>
        /// This FormatVersion is augmented to submitted Version Informat not the version of the xml.
        /// </summary>
        public Version FormatVersion { get; private set; }

        public uint SerialNumber { get; private set; }
        public string Alias { get; private set; }

        internal StaticHeader(ReceivedRawData rawData)
        {
            if (rawData.Bytes.Count >= STATICHEADERSIZE)
            {
                STATIC_HEADER staticHeaderStruct = copyBytesToStruct(rawData);
                fillProperties(staticHeaderStruct);
            }
            else
            {
                throw new Exceptions.RawDataIncompleteException();
            }
        }

        /// <summary>
        /// Constructor without interpretation of raw Data. 
        /// </summary>
        internal StaticHeader(MessageTypeID selreBexID, FormatID formatID, Version formatVersion)
        {
            // HeaderVersion, SerialNumber and Alias keep their defaults here: null, 0 and null.
            SelreBexID = selreBexID;
            FormatID = formatID;
            FormatVersion = formatVersion;
        }

        STATIC_HEADER copyBytesToStruct(ReceivedRawData rawData)
        {
            byte[] tempArray = new byte[rawData.Bytes.Count];
            rawData.Bytes.CopyTo(tempArray, 0);
            // Only the first STATICHEADERSIZE bytes are read, and any bytes after them are
            // ignored.
            STATIC_HEADER staticHeaderStruct = StructConverter.CopyByteArrayToStruct<STATIC_HEADER>(tempArray);
            return staticHeaderStruct;
        }

        void fillProperties(STATIC_HEADER staticHeaderStruct)
        {
            // The ID bytes are decoded as text and must spell a MessageTypeID member name, or
            // Enum.Parse throws ArgumentException.
            SelreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), Encoding.Default.GetString(staticHeaderStruct.SelreBexID));
            HeaderVersion = new Version(staticHeaderStruct.HeaderVersion[3],
                                         staticHeaderStruct.HeaderVersion[2],
                                         staticHeaderStruct.HeaderVersion[1],
                                         staticHeaderStruct.HeaderVersion[0]);
            // The numeric field is parsed through its string form, and Enum.Parse accepts a number
            // even when no member has that value.
            FormatID = (FormatID)Enum.Parse(typeof(FormatID), staticHeaderStruct.FormatID.ToString());
            // Same reversed byte order as HeaderVersion: bytes {0,1,0,1} give 1.0.1.0.
            FormatVersion = new Version(staticHeaderStruct.FormatVersion[3],
                                        staticHeaderStruct.FormatVersion[2],
                                        staticHeaderStruct.FormatVersion[1],
                                        staticHeaderStruct.FormatVersion[0]);
            SerialNumber = staticHeaderStruct.SerialNumber;
            // The trailing NUL padding of the fixed-length alias is removed.
            Alias = new string(staticHeaderStruct.Alias).TrimEnd('\0');
        }


    }
}
