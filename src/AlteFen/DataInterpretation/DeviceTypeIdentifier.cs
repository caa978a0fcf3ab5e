/*
 * Classifies a raw message by its first eight bytes. Two ASCII prefixes and two four-byte patterns
 * mark ADMA message types, and everything else counts as GNSS. Identify maps that internal type
 * onto the public DeviceType.
 */
using AlteFen.Exceptions;
using System;
using System.Text;

namespace AlteFen.DataInterpretation
{
    public static class DeviceTypeIdentifier
    {
        /// <summary>
        /// GNSS is both an explicit case and the fallback for any unrecognised message.
        /// </summary>
        public static DeviceType Identify(byte[] rawData)
        {
            switch (internalIdentify(rawData))
            {
                case InternalMesssageTypeID.GBIN:
                case InternalMesssageTypeID.GRnD:
                case InternalMesssageTypeID.ABDDelta:
                case InternalMesssageTypeID.ABDSteeringRobot:
                    return DeviceType.ADMA;

                case InternalMesssageTypeID.GNSS:
                default:
                    return DeviceType.GNSS;
            }
        }


        internal static InternalMesssageTypeID internalIdentify(byte[] rawData)
        {
            try
            {
                // Array.Copy throws for null input or for fewer than eight bytes. Such messages
                // are therefore rejected with RawDataInvalidException, even though only four bytes
                // are compared.
                const int bufferSize = 8;
                var buffer = new byte[bufferSize];
                Array.Copy(rawData, buffer, bufferSize);
                // Bytes that are not valid UTF-8 decode to replacement characters, so the string
                // checks simply fail for them.
                var id = Encoding.UTF8.GetString(buffer);

                if (id.StartsWith("GBIN", StringComparison.Ordinal))
                    return InternalMesssageTypeID.GBIN;
                else if (id.StartsWith("GRnD", StringComparison.Ordinal))
                    return InternalMesssageTypeID.GRnD;
                // These signatures are no valid UTF-8, so they are compared as bytes.
                else if (buffer.AsSpan(0, 4).SequenceEqual(new byte[] { 192, 181, 62, 112 }))
                    return InternalMesssageTypeID.ABDDelta;
                else if (buffer.AsSpan(0, 4).SequenceEqual(new byte[] { 192, 181, 62, 0 }))
                    return InternalMesssageTypeID.ABDSteeringRobot;
                else
                    return InternalMesssageTypeID.GNSS;
            }
            catch
            {
                // Every failure, including a short buffer, is reported as this one exception.
                throw new RawDataInvalidException();
            }
        }
    }
}
