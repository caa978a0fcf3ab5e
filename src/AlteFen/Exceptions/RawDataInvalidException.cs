/*
 * Thrown by DeviceTypeIdentifier when the first eight bytes of a message cannot be read. It offers
 * the usual message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    public class RawDataInvalidException : Exception
    {
        public RawDataInvalidException()
        {
        }

        public RawDataInvalidException(string message) : base(message)
        {
        }

        public RawDataInvalidException(string message, Exception inner) : base(message, inner)
        {
        }

        protected RawDataInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
