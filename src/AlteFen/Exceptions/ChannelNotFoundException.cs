/*
 * Public serializable exception for a channel that cannot be found. It has the usual message and
 * inner-exception constructors and the protected one used during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AlteFen.Exceptions
{
    [Serializable]
    public class ChannelNotFoundException : Exception
    {
        public ChannelNotFoundException()
        {
        }

        public ChannelNotFoundException(string message) : base(message)
        {
        }

        public ChannelNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ChannelNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
