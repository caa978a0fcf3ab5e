/*
 * Thrown by MessageFormatCollection when a format ID or version has no definition. It offers the
 * usual message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    public class DataFormatUnknownException : Exception
    {
        public DataFormatUnknownException()
        {
        }

        public DataFormatUnknownException(string message) : base(message)
        {
        }

        public DataFormatUnknownException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DataFormatUnknownException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
