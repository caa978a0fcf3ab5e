using System;
using System.Linq;
using AlteFen.Extensions;

namespace AlteFen.DataInterpretation.ADMA
{
    /// <summary>
    /// ADMAInterpreter implements DataInterpreter with Type ADMADataSample in Combination with XML-Resources containing appropriate Dataformat definitions (XML) of ADMA.
    /// Potential Exceptions thrown from CreateDataSample(...): WrongInterpreterException, DataFormatUnknownException, RawDataIncompleteException.
    /// </summary>
    public class ADMAInterpreter : DataInterpreter<ADMADataSample>
    {
        /// <summary>
        /// To work correctly, all data Formats (and their versions) should be included to this ADMAInterpreter object.
        /// XML definition of message data formats are compiled (embedded) into this software's assembly using the .NET "resource" mechanism
        /// and appear as strongly typed properties of the class "XMLResourcesADMA" inside Namespace "DataInterpretation.ADMA.XMLResources".
        /// </summary>
        MessageFormatCollection _messageFormats;

        /// <summary>
        /// Constructor of ADMAInterpreter
        /// </summary>
        public ADMAInterpreter()
        {
            // The collection is built once per interpreter, so every sample below is a clone of a
            // parsed format and never shares channels with another sample.
            _messageFormats = new MessageFormatCollection();
        }

        /// <summary>
        /// This method creates an instance of ADMADataSample class based on the first 20 bytes (HeaderStatic oder GSMatic) of the received raw data.
        /// The last thing to do is to fill all channels with values from the raw data. All information is extracted from XML.
        /// Potential Exceptions thrown from CreateDataSample(...): WrongInterpreterException, DataFormatUnknownException, RawDataIncompleteException.
        /// </summary>
        /// <param name="rawData">Received bytes from Bus System</param>
        /// <returns>Every value of a sensor is saved in different object Types depending on the nature. The current version provides access to following Types:
        /// -> Double, Single, UInt64 / Int64,UInt32 / Int32,UInt16 / Int16,Byte / SByte,Boolean</returns>
        public override ADMADataSample CreateDataSample(byte[] rawData)
        {
            try
            {
                ReceivedRawData revRawData = new ReceivedRawData(rawData);

                // Dispatch uses only the raw bytes; the ReceivedRawData above is built first so
                // that a malformed array fails inside the try and is reported as
                // RawDataInvalidException.
                switch (DeviceTypeIdentifier.internalIdentify(rawData))
                {
                    case InternalMesssageTypeID.GBIN:
                    case InternalMesssageTypeID.GRnD:
                        return createGBINGRnDDataSample(revRawData);
                    case InternalMesssageTypeID.ABDDelta:
                        return createDeltaDataSample(revRawData);
                    case InternalMesssageTypeID.ABDSteeringRobot:
                        return createSteeringRobotSample(revRawData);
                    default:
                        // Unrecognised message types end here so a caller can try another
                        // interpreter instead of treating the data as corrupt.
                        throw new Exceptions.WrongInterpreterException();
                }
            }
            catch (Exceptions.WrongInterpreterException exce) { throw exce;  }
            catch (Exceptions.RawDataInvalidException exce) { throw exce; }
            catch (Exceptions.DataFormatUnknownException exce) { throw exce; }
            catch {throw new Exceptions.RawDataInvalidException(); }
        }



        public ADMADataSample CreateDataSample(FormatID formatID)
        {

            // Picks the highest version present for this format; if no version is available, Max
            // throws on the empty sequence.
            Version messageFormatVersion = _messageFormats.GetAvailableVersions(formatID).Max();
            return CreateDataSample(formatID, messageFormatVersion);
        }

        public ADMADataSample CreateDataSample(FormatID formatID, Version formatVersion)
        {

            // The returned sample is an empty clone with no raw data set, so channel values cannot
            // be computed until SetRawData is called.
            return _messageFormats.GetClonedMessageFormat(formatID, formatVersion);
        }

        /// <summary>
        /// Here all GB IN or GRnD messages are treadted. These messages contain a static header which informs us about the version of the protokoll header 
        /// An typical header is the ADMAnet Header
        /// </summary>
        /// <param name="revRawData"></param>
        /// <returns></returns>
        private ADMADataSample createGBINGRnDDataSample(ReceivedRawData revRawData)
        {

            // StaticHeaders fills in all informations of available in Header ADMAnet + GRND + GBIN header and always
            Header.StaticHeader header = new Header.StaticHeader(revRawData);

            //returns all available Versions of the required format
            var availableVersions = _messageFormats.GetAvailableVersions(header.FormatID);
            //returns equalOrHighest Version (same Major Version, at least the Minor Version)
            Version matchinVersion = header.FormatVersion.EqualOrHighest(availableVersions, Extensions.VersionElement.Minor);

            // Matching keeps the major version and accepts an equal or higher minor version, so a
            // message from a 3.2 device can be read with a 3.3 definition.
            ADMADataSample dataSample = _messageFormats.GetClonedMessageFormat(header.FormatID, matchinVersion);

            //fill in dataSample with rest of the extracted Data Header, Raw
            dataSample.SetRawData(revRawData);
            dataSample.SerialNumber = header.SerialNumber;
            dataSample.Alias = header.Alias;
            dataSample.FormatVersionExpected = header.FormatVersion;
            // The dynamic header must be built after SetRawData and uses the header version, not
            // the format version; an unknown header version makes the size lookup throw.
            dataSample.DynamicHeader = new Header.DynamicHeader(header.HeaderVersion, revRawData);
            // Channels 3196, 3197 and 3198 must exist in every GBIN/GRnD definition; reading Value
            // here forces their calculation from the raw data just set.
            dataSample.SampleTime = new Timestamp(dataSample.GetChannel(3196).Value, dataSample.GetChannel(3197).Value, dataSample.GetChannel(3198).Value);

            return dataSample;
        }
        /// <summary>
        /// Newst Add On Delta messages sends RawData with ABD Header.
        /// First we must determine message format version and extract it from the raw data
        /// Then we can create the Datasample by ourself
        /// </summary>
        /// <param name="revRawData"></param>
        /// <returns></returns>
        private ADMADataSample createDeltaDataSample(ReceivedRawData revRawData)
        {
            // The memory offset is derived from bytes 2 and 3, so both the Delta and the
            // SteeringRobot paths need at least four bytes.
            ushort memoryOffset = generateMemoryOffset(revRawData);

            int indexMemoryAdressMessageVersion = indexCodeVersion(4000, memoryOffset);
            // The four bytes at the version address are stored as build, revision, major, minor;
            // bytes +2 and +3 come first so that the Version is built as
            // major.minor.build.revision.
            Version version = new Version(revRawData.Bytes[indexMemoryAdressMessageVersion + 2],
                revRawData.Bytes[indexMemoryAdressMessageVersion + 3],
                revRawData.Bytes[indexMemoryAdressMessageVersion],
                revRawData.Bytes[indexMemoryAdressMessageVersion + 1]);

            // Only an exact version match is used here, so a Delta version without a definition
            // fails at the lookup.
            ADMADataSample dataSample = _messageFormats.GetClonedMessageFormat(FormatID.AddOnDelta, version);

            //fill in dataSample with rest of the extracted Data Header, Raw
            dataSample.SetRawData(revRawData);
            dataSample.Alias = string.Empty;
            dataSample.FormatVersionExpected = version;
            dataSample.DynamicHeader = null;

            return dataSample;
        }

        /// <summary>
        /// Steering Robot messages sends RawData with ABD Header.
        /// First we must determine message format version and extract it from the raw data
        /// Then we can create the Datasample by ourself
        /// </summary>
        /// <param name="revRawData"></param>
        /// <returns></returns>
        private ADMADataSample createSteeringRobotSample(ReceivedRawData revRawData)
        {
            //steeringRobot
            //determine Version 6.0.0.0 from Memory Address 3991

            Version version = null;
            ushort memoryOffset = generateMemoryOffset(revRawData);

            int indexAdressOfMessageVersion = indexCodeVersion(3991, memoryOffset);
            // Only the low nibble of the byte at memory address 3991 holds the message type
            // version; the upper four bits are masked off.
            uint steeringMessageTypeVersion = revRawData.Bytes[indexAdressOfMessageVersion] & 0x000Fu;

            if (steeringMessageTypeVersion == 3)
            {
                // Nibble value 3 is the only one mapped to a definition, namely SteeringRobot
                // 6.0.0.0.
                version = new Version(0x6, 0x0, 0x0, 0x0);
            }
            else
            {
                throw new Exceptions.DataFormatUnknownException(string.Format("Data Format {0} available. Data Format Version not available.", FormatID.SteeringRobot));
            }

            ADMADataSample dataSample = _messageFormats.GetClonedMessageFormat(FormatID.SteeringRobot, version);

            //fill in dataSample with rest of the extracted Data Header, Raw
            dataSample.SetRawData(revRawData);
            //Serial Number is in this case Part of the XML data definition, as we use no header at all.
            dataSample.SerialNumber = (uint)dataSample.GetChannel(7031).Value;
            dataSample.Alias = string.Empty;
            dataSample.FormatVersionExpected = version;
            dataSample.DynamicHeader = null;
            // The SteeringRobot timestamp comes from the single counter channel 7024, unlike the
            // three-channel timestamp used for GBIN/GRnD.
            dataSample.SampleTime = new Timestamp(dataSample.GetChannel(7024).Value);

            return dataSample;
        }

        /// <summary>
        /// Reads bytes 2 and 3 as big-endian and divides by 4 to turn a byte address into a 32-bit
        /// word address. Example: 0x3E 0x80 = 16000, giving 4000.
        /// </summary>
        private ushort generateMemoryOffset(ReceivedRawData revRawData)
        {
            // Bytes are usually eight bits long. At this point format byte 3 as short and shift 8 bits
            return (ushort)((ushort)((revRawData.Bytes[2] << 8) | (revRawData.Bytes[3])) / 4);
        }

        /// <summary>
        /// Converts a word address to a byte index: the offset is subtracted, the result multiplied
        /// by 4, and 8 header bytes are added. Example: address 4000 with offset 3990 gives
        /// (10*4)+8 = 48. An address below the offset gives a negative index.
        /// </summary>
        private int indexCodeVersion(ushort memoryAdressCodeVersion, ushort offsetMemory)
        { // offsetMemory to determine the correct data offset, since the adresses are first 32 bitblock
            // in byte organisation + 16 bit for SOM, ETX is necessary.
            return ((memoryAdressCodeVersion - offsetMemory) * 4) + 8;
        }
    }
}
