/*
 * Holds one ADMA measurement sample: the channel collection handed to DataSample plus the message
 * type, format ID and format version taken from a MessageFormatID. DeepClone builds a new sample
 * from those three values and a cloned channel collection, so Alias, SerialNumber,
 * FormatVersionExpected and DynamicHeader are not carried over to the copy.
 */
using AlteFen.DataChannels;
using AlteFen.DataInterpretation.ADMA.Header;
using System;

namespace AlteFen.DataInterpretation.ADMA
{
    public class ADMADataSample : DataSample
    {
        public MessageTypeID SelreBexID { get; }
        public FormatID FormatID { get; }
        public string FormatName { get;}
        public uint SerialNumber { get; internal set; }
        public string Alias { get; internal set; }
        public Version FormatVersionExpected { get; internal set; }
        public Version FormatVersionUsed { get; }
        public DynamicHeader DynamicHeader { get; internal set; }



        internal ADMADataSample(MessageFormatID metaData, ChannelCollection measurementData ) : base(measurementData)
        {
            this.SelreBexID = metaData.SelreBexID;
            this.FormatID = metaData.FormatID;
            // Enum ToString gives the member name, or the plain number when the value matches no
            // member.
            this.FormatName = this.FormatID.ToString();
            this.FormatVersionUsed = metaData.FormatVersion;
        }

        internal ADMADataSample DeepClone()
        {
            var measurementData = (ChannelCollection)_measurementData.Clone();
            return new ADMADataSample(new MessageFormatID(this.SelreBexID, this.FormatID, this.FormatVersionUsed),measurementData);
        }
    }
}
