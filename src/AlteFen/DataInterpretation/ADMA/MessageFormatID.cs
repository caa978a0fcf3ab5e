/*
 * Carries the message type, format ID and format version read from a definition header.
 * ADMADataSample copies these values, and DeepClone rebuilds one from them.
 */
using System;

namespace AlteFen.DataInterpretation.ADMA
{
    internal class MessageFormatID
    {
        public MessageTypeID SelreBexID { get; }
        public FormatID FormatID { get; }
        public Version FormatVersion { get; }

        public MessageFormatID(MessageTypeID selreBexID, FormatID formatID, Version formatVersion)
        {
            this.SelreBexID = selreBexID;
            this.FormatID = formatID;
            this.FormatVersion = formatVersion;
        }
    }
}
