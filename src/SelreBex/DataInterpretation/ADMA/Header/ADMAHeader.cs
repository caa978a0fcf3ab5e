/*
 * Parses the binary header at the start of a received message, from either a byte buffer or a
 * stream, into read-only properties. Parsing runs in a fixed order: the header version is read
 * from bytes 4 to 7 and matched against the versions in the size tables. Then the static part is
 * decoded, the dynamic part follows only for ADMA messages, and the header size is derived from
 * the tables. The size tables and both version switches list the same three versions, so adding a
 * version means extending all of them. Both public constructors swallow any parse failure and mark
 * it by resetting both version properties to 0.0.0.0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelreBex.DataInterpretation.ADMA.Header
{
    /// <summary>
    /// The only copy path is DeepClone, which goes through the private copy constructor; every
    /// property has a private setter or none and is filled only during construction.
    /// </summary>
    [Serializable]
    public class ADMAHeader
    {
        #region properties
        public System.Version HeaderVersionExpected { get; private set; } = new System.Version(0, 0, 0, 0);

        /// <summary>
        /// Table version chosen for decoding; parsing only succeeds when it equals
        /// HeaderVersionExpected, because extractHeaderSize throws otherwise.
        /// </summary>
        public System.Version HeaderVersionUsed { get; private set; } = new System.Version(0, 0, 0, 0);

        public MessageTypeID SelreBexID { get; private set; }

        public FormatID FormatID { get; private set; }

        public System.Version FormatVersion { get; private set; } = new System.Version(0, 0, 0, 0);

        public uint DataSizeInByte { get; private set; }

        public uint SerialNumber { get; private set; }

        public string Alias { get; private set; } = String.Empty;

        public UInt32 ConfigId { get; private set; }

        public ConfigFormat ConfigFormat { get; private set; }

        public System.Version ConfigVersion { get; private set; } = new System.Version(0, 0, 0, 0);

        public UInt32 ConfigSize { get; private set; }

        public UInt32 ByteOffset { get; private set; }

        public UInt32 SliceSizeInByte { get; private set; }

        /// <summary>
        /// Fixed four-byte buffer that is filled in place and never replaced, so extraction and
        /// cloning copy their bytes into it.
        /// </summary>
        public byte[] SliceData { get; } = new byte[4];

        /// <summary>
        /// Static size for GRnD messages and static plus dynamic size for every other message type;
        /// stays 0 when parsing failed.
        /// </summary>
        public UInt32 HeaderSizeInByte { get; private set; }

        internal UInt32 TotalByteCount { get; private set; }
        #endregion properties


        #region static members

        /// <summary>
        /// Marshalled byte sizes of the static header structs per header version; these keys also
        /// decide which versions can be decoded at all, since an unlisted version throws
        /// KeyNotFoundException on lookup.
        /// </summary>
        private static readonly Dictionary<System.Version, int> STATIC_HEADER_SIZES = new Dictionary<System.Version, int>()
        {
            { new System.Version(1, 0, 0, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1000))},
            { new System.Version(1, 0, 1, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1010))},
            { new System.Version(1, 0, 2, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1020))},
        };

        /// <summary>
        /// Sizes of the dynamic part, which is only read for ADMA messages.
        /// </summary>
        private static readonly Dictionary<System.Version, int> DYNAMIC_HEADER_SIZES = new Dictionary<System.Version, int>()
        {
            { new System.Version(1, 0, 0, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1000))},
            { new System.Version(1, 0, 1, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1010))},
            { new System.Version(1, 0, 2, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1020))},
        };

        /// <summary>
        /// Full header size per version as the sum of the static and dynamic struct sizes; it
        /// supplies the candidate versions for EqualOrHighest and the minimum buffer length before
        /// the dynamic part is read.
        /// </summary>
        public static readonly Dictionary<System.Version, int> HEADER_SIZES = new Dictionary<System.Version, int>()
        {
            { new System.Version(1, 0, 0, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1000)) + System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1000))},
            { new System.Version(1, 0, 1, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1010)) + System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1010))},
            { new System.Version(1, 0, 2, 0), System.Runtime.InteropServices.Marshal.SizeOf(typeof(STATIC_HEADER_V1020)) + System.Runtime.InteropServices.Marshal.SizeOf(typeof(DYNAMIC_HEADER_V1020))},
        };
        #endregion static members

        #region ctor

        public ADMAHeader(ReceivedData rawData)
        {
            // Copies the received bytes into an array so they can be indexed and sliced with
            // Array.Copy.
            byte[] receivedBytes = new byte[rawData.ReceivedBytes.Count];
            rawData.ReceivedBytes.CopyTo(receivedBytes, 0);

            try
            {
                // Each step needs the one before it: the used version selects the struct sizes and
                // decoders, and extractHeaderSize compares the expected and used versions.
                this.HeaderVersionExpected = extractHeaderVersion(receivedBytes);

                this.HeaderVersionUsed = this.HeaderVersionExpected.EqualOrHighest(HEADER_SIZES.Keys.ToList(), VersionElement.Minor);

                this.extractProperties(receivedBytes, this.HeaderVersionUsed);

                this.extractHeaderSize();
            }
            catch
            {
                // Any failure ends here, including a KeyNotFoundException for an unlisted version
                // or an Enum.Parse error; properties set before the failure keep their values, so
                // only the zeroed versions reliably signal it.
                this.HeaderVersionExpected = new System.Version(0, 0, 0, 0);
                this.HeaderVersionUsed = new System.Version(0, 0, 0, 0);

            }
        }

        /// <summary>
        /// Same parse sequence as the byte-array constructor, but every part is fetched through the
        /// stream Read helper with explicit offsets, and a short read is reported as incomplete
        /// data.
        /// </summary>
        public ADMAHeader(Stream rawData)
        {
            try
            {
                this.HeaderVersionExpected = extractHeaderVersion(rawData);

                this.HeaderVersionUsed = HeaderVersionExpected.EqualOrHighest(HEADER_SIZES.Keys.ToList(), VersionElement.Minor);

                this.extractProperties(rawData, this.HeaderVersionUsed);

                this.extractHeaderSize();
            }
            catch
            {
                this.HeaderVersionExpected = new System.Version(0, 0, 0, 0);
                this.HeaderVersionUsed = new System.Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Copies every property; SliceData is copied element by element into this instance's own
        /// buffer, so the clone does not share that array with the source.
        /// </summary>
        private ADMAHeader(ADMAHeader source)
        {
            this.HeaderVersionExpected = source.HeaderVersionExpected;
            this.HeaderVersionUsed = source.HeaderVersionUsed;
            this.SelreBexID = source.SelreBexID;
            this.FormatID = source.FormatID;
            this.FormatVersion = source.FormatVersion;
            this.DataSizeInByte = source.DataSizeInByte;
            this.SerialNumber = source.SerialNumber;
            this.Alias = source.Alias;
            this.ConfigId = source.ConfigId;
            this.ConfigFormat = source.ConfigFormat;
            this.ConfigVersion = source.ConfigVersion;
            this.ConfigSize = source.ConfigSize;
            this.ByteOffset = source.ByteOffset;
            this.SliceSizeInByte = source.SliceSizeInByte;
            source.SliceData.CopyTo(this.SliceData, 0);
            this.HeaderSizeInByte = source.HeaderSizeInByte;
            this.TotalByteCount = source.TotalByteCount;
        }
        #endregion ctor


        public ADMAHeader DeepClone()
        {
            return new ADMAHeader(this);
        }

        private System.Version extractHeaderVersion(byte[] rawData)
        {
            // At least eight bytes are needed because the version sits in bytes 4 to 7; a shorter
            // buffer throws RawDataIncompleteException, which the constructor catches.
            if (rawData.Length < 8)
            {
                throw new RawDataIncompleteException();
            }

            return new byte[] { rawData[4], rawData[5], rawData[6], rawData[7] }.Parse();
        }

        private System.Version extractHeaderVersion(Stream rawData)
        {
            byte[] headerVersionBytes = new byte[4];
            // Passes offset 4, matching the bytes 4 to 7 used by the array overload; a count other
            // than 4 is treated as incomplete data.
            int count = rawData.Read(headerVersionBytes, 0, 4, 4, true);
            
            if (count != 4)
            {
                throw new RawDataIncompleteException();
            }

            return headerVersionBytes.Parse();
        }

        private void extractProperties(Stream rawData, System.Version headerVersionUsed)
        {
            byte[] stat_header_bytes = new byte[STATIC_HEADER_SIZES[headerVersionUsed]];
            // The static part is read with offset 0 and the dynamic part below with the static
            // size as offset, so the two parts lie back to back, as in the byte-array overload.
            int count = rawData.Read(stat_header_bytes, 0, 0, STATIC_HEADER_SIZES[headerVersionUsed], true);
          
            if (count != STATIC_HEADER_SIZES[headerVersionUsed])
            {
                throw new RawDataIncompleteException();
            }

            this.extractStaticProperties(stat_header_bytes, headerVersionUsed);

            // Only ADMA messages have a dynamic part; for other types the config, offset and slice
            // properties keep their defaults.
            if (this.SelreBexID == MessageTypeID.ADMA)
            {
                byte[] dyn_header_bytes = new byte[DYNAMIC_HEADER_SIZES[headerVersionUsed]];
                count = rawData.Read(dyn_header_bytes, 0, STATIC_HEADER_SIZES[headerVersionUsed], DYNAMIC_HEADER_SIZES[headerVersionUsed], true);
                if (count != DYNAMIC_HEADER_SIZES[headerVersionUsed])
                {
                    throw new RawDataIncompleteException();
                }

                this.extractDynamicProperties(dyn_header_bytes, headerVersionUsed);
            }
        }

        private void extractProperties(byte[] rawData, System.Version headerVersionUsed)
        {
            // Lengths are checked before each copy so a short buffer raises
            // RawDataIncompleteException rather than an ArgumentException from Array.Copy.
            if (rawData.Length < STATIC_HEADER_SIZES[headerVersionUsed])
            {
                throw new RawDataIncompleteException();
            }

            byte[] stat_header_bytes = new byte[STATIC_HEADER_SIZES[headerVersionUsed]];
            Array.Copy(rawData, 0, stat_header_bytes, 0, STATIC_HEADER_SIZES[headerVersionUsed]);

            this.extractStaticProperties(stat_header_bytes, headerVersionUsed);

            if (this.SelreBexID == MessageTypeID.ADMA)
            {
                // Checked against the full header size because the dynamic part starts right after
                // the static part: with a static size S and dynamic size D, the buffer needs at
                // least S + D bytes, and bytes S to S + D - 1 form the dynamic part.
                if (rawData.Length < HEADER_SIZES[headerVersionUsed])
                {
                    throw new RawDataIncompleteException();
                }

                byte[] dyn_header_bytes = new byte[DYNAMIC_HEADER_SIZES[headerVersionUsed]];
                Array.Copy(rawData, STATIC_HEADER_SIZES[headerVersionUsed], dyn_header_bytes, 0, DYNAMIC_HEADER_SIZES[headerVersionUsed]);

                this.extractDynamicProperties(dyn_header_bytes, headerVersionUsed);
            }
        }

        private void extractStaticProperties(byte[] rawData, System.Version headerVersionUsed)
        {
            // The struct conversion relies on the buffer being exactly the marshalled size of the
            // static struct for this version.
            if (rawData.Length != STATIC_HEADER_SIZES[headerVersionUsed])
            {
                throw new RawDataIncompleteException();
            }
            switch (headerVersionUsed.ToString())
            {
                case "1.0.0.0":
                    this.extractStaticPropertiesV1000(rawData);
                    break;
                case "1.0.1.0":
                    this.extractStaticPropertiesV1010(rawData);
                    break;
                case "1.0.2.0":
                    this.extractStaticPropertiesV1020(rawData);
                    break;
                default:
                    throw new RawDataInvalidException();
            }
        }

        private void extractStaticPropertiesV1000(byte[] headerBytes)
        {
            STATIC_HEADER_V1000 stat_header_struct = StructConverter.CopyByteArrayToStruct<STATIC_HEADER_V1000>(headerBytes);

            // The identifier bytes are turned into text with the system default encoding and must
            // then spell a MessageTypeID member, otherwise Enum.Parse throws.
            this.SelreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), System.Text.Encoding.Default.GetString(stat_header_struct.SelreBexID));
            // The value goes through its numeric string, and Enum.Parse accepts any number in
            // range, even one with no named FormatID member.
            this.FormatID = (FormatID)Enum.Parse(typeof(FormatID), stat_header_struct.FormatID.ToString());
            this.FormatVersion = stat_header_struct.FormatVersion.Parse();
            this.SerialNumber = stat_header_struct.SerialNumber;
            // Alias is a fixed-length char field padded with NUL characters, which are trimmed off
            // the end.
            this.Alias = (new string(stat_header_struct.Alias)).TrimEnd('\0');
        }

        private void extractStaticPropertiesV1010(byte[] headerBytes)
        {
            STATIC_HEADER_V1010 stat_header_struct = StructConverter.CopyByteArrayToStruct<STATIC_HEADER_V1010>(headerBytes);

            this.SelreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), System.Text.Encoding.Default.GetString(stat_header_struct.SelreBexID));
            this.FormatID = (FormatID)Enum.Parse(typeof(FormatID), stat_header_struct.FormatID.ToString());
            this.FormatVersion = stat_header_struct.FormatVersion.Parse();
            this.SerialNumber = stat_header_struct.SerialNumber;
            this.Alias = (new string(stat_header_struct.Alias)).TrimEnd('\0');
        }

        private void extractStaticPropertiesV1020(byte[] headerBytes)
        {
            STATIC_HEADER_V1020 stat_header_struct = StructConverter.CopyByteArrayToStruct<STATIC_HEADER_V1020>(headerBytes);

            this.SelreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), System.Text.Encoding.Default.GetString(stat_header_struct.SelreBexID));
            this.FormatID = (FormatID)Enum.Parse(typeof(FormatID), stat_header_struct.FormatID.ToString());
            this.FormatVersion = stat_header_struct.FormatVersion.Parse();
            // Only this version's static struct carries the data size, so it is the only one that
            // sets DataSizeInByte.
            this.DataSizeInByte = stat_header_struct.DataSizeInByte;
            this.SerialNumber = stat_header_struct.SerialNumber;
            this.Alias = (new string(stat_header_struct.Alias)).TrimEnd('\0');
        }

        private void extractDynamicProperties(byte[] rawData, System.Version headerVersionUsed)
        {
            if (rawData.Length != DYNAMIC_HEADER_SIZES[headerVersionUsed])
            {
                throw new RawDataIncompleteException();
            }

            switch (headerVersionUsed.ToString())
            {
                case "1.0.0.0":
                    this.extractDynamicPropertiesV1000(rawData);
                    break;
                case "1.0.1.0":
                    this.extractDynamicPropertiesV1010(rawData);
                    break;
                case "1.0.2.0":
                    this.extractDynamicPropertiesV1020(rawData);
                    break;
                default:
                    throw new RawDataInvalidException();
            }
        }

        private void extractDynamicPropertiesV1000(byte[] headerBytes)
        {
            DYNAMIC_HEADER_V1000 dyn_header_struct = StructConverter.CopyByteArrayToStruct<DYNAMIC_HEADER_V1000>(headerBytes);
            this.ConfigId = dyn_header_struct.ConfigId;
            this.ConfigFormat = ConfigFormat.Binary;
            this.ConfigVersion = dyn_header_struct.ConfigVersion.Parse();
            this.ConfigSize = dyn_header_struct.ConfigSize;
            this.ByteOffset = dyn_header_struct.ByteOffset;
            this.SliceSizeInByte = dyn_header_struct.SliceSizeInByte;
            dyn_header_struct.SliceData.CopyTo(this.SliceData, 0);
        }

        private void extractDynamicPropertiesV1010(byte[] headerBytes)
        {
            DYNAMIC_HEADER_V1010 dyn_header_struct = StructConverter.CopyByteArrayToStruct<DYNAMIC_HEADER_V1010>(headerBytes);
            this.ConfigId = dyn_header_struct.ConfigId;
            this.ConfigFormat = (ConfigFormat)dyn_header_struct.ConfigFormat;
            this.ConfigVersion = dyn_header_struct.ConfigVersion.Parse();
            this.ConfigSize = dyn_header_struct.ConfigSize;
            this.ByteOffset = dyn_header_struct.ByteOffset;
            this.SliceSizeInByte = dyn_header_struct.SliceSizeInByte;
            dyn_header_struct.SliceData.CopyTo(this.SliceData, 0);
        }

        private void extractDynamicPropertiesV1020(byte[] headerBytes)
        {
            DYNAMIC_HEADER_V1020 dyn_header_struct = StructConverter.CopyByteArrayToStruct<DYNAMIC_HEADER_V1020>(headerBytes);
            this.ConfigId = dyn_header_struct.ConfigId;
            this.ConfigFormat = (ConfigFormat)dyn_header_struct.ConfigFormat;
            this.ConfigVersion = dyn_header_struct.ConfigVersion.Parse();
            this.ConfigSize = dyn_header_struct.ConfigSize;
            this.ByteOffset = dyn_header_struct.ByteOffset;
            this.SliceSizeInByte = dyn_header_struct.SliceSizeInByte;
            dyn_header_struct.SliceData.CopyTo(this.SliceData, 0);
        }

        private void extractHeaderSize()
        {
            // The size is only set while still unset and only on an exact version match; a header
            // that EqualOrHighest mapped to a different table version throws
            // RawDataUnknownException here, which leaves the constructor with zeroed versions.
            if (this.HeaderSizeInByte == 0 && this.HeaderVersionExpected.Equals(this.HeaderVersionUsed))
            {
                // GRnD messages consist of the static part alone.
                if (this.SelreBexID == MessageTypeID.GRnD)
                {
                    this.HeaderSizeInByte = (uint)STATIC_HEADER_SIZES[this.HeaderVersionUsed];
                }
                else
                {
                    this.HeaderSizeInByte = (uint)HEADER_SIZES[this.HeaderVersionUsed];
                }
            }
            else
            {
                throw new RawDataUnknownException();
            }
        }
    }
}
