/*
 * Serializable internal exception with the usual four constructors: none, a message, a message
 * with an inner exception, and the protected one used during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    internal class CalculationException : Exception
    {
        public CalculationException()
        {
        }

        public CalculationException(string message) : base(message)
        {
        }

        public CalculationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CalculationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
