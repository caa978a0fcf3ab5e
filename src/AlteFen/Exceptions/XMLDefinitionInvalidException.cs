/*
 * Raised throughout definition loading for any invalid XML definition, often without a message.
 * Because it is internal, outside code sees it only as a plain Exception.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    internal class XMLDefinitionInvalidException : Exception
    {
        public XMLDefinitionInvalidException()
        {
        }

        public XMLDefinitionInvalidException(string message) : base(message)
        {
        }

        public XMLDefinitionInvalidException(string message, Exception inner) : base(message, inner)
        {
        }

        protected XMLDefinitionInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
