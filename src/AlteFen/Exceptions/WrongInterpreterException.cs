/*
 * Public serializable exception for data given to the wrong interpreter. It has the usual message
 * and inner-exception constructors and the protected one used during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    public class WrongInterpreterException : Exception
    {
        public WrongInterpreterException()
        {
        }

        public WrongInterpreterException(string message) : base(message)
        {
        }

        public WrongInterpreterException(string message, Exception inner) : base(message, inner)
        {
        }

        protected WrongInterpreterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
