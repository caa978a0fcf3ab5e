/*
 * Holds the header fields read from a definition's FormatHeader XML element; the setters are
 * internal, so only code in this assembly fills them.
 */
using System;

namespace SelreBex.DataInterpretation.ADMA
{
    internal class MessageFormatHeaderDefinition
    {
        public MessageTypeID SelreBexID { get; internal set; }

        public FormatID FormatID { get; internal set; }

        public Version FormatVersion { get; internal set; }

        public string FormatName { get; internal set; }

        public uint HeaderSizeInByte { get; internal set; }

        public uint DataSizeInByte { get; internal set; }
    }
}
