/*
 * Public serializable exception for an invalid channel name. It has the usual message and
 * inner-exception constructors and the protected one that rebuilds it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    public class ChannelNameInvalidException : Exception
    {
        public ChannelNameInvalidException()
        {
        }

        public ChannelNameInvalidException(string message) : base(message)
        {
        }

        public ChannelNameInvalidException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ChannelNameInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
