/*
 * Serializable exception for incomplete raw data. Because it is internal, code outside this
 * assembly can catch it only as a plain Exception. It has the usual four constructors.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    internal class RawDataIncompleteException : Exception
    {
        public RawDataIncompleteException()
        {
        }

        public RawDataIncompleteException(string message) : base(message)
        {
        }

        public RawDataIncompleteException(string message, Exception inner) : base(message, inner)
        {
        }

        protected RawDataIncompleteException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
