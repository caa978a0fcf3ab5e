/*
 * Declares a serializable exception whose constructors simply pass a message, an inner exception
 * or serialization info through to the base Exception, adding no data.
 */
using System;

namespace SelreBex;

[Serializable]
public class ChannelNameInvalidException : Exception
{
    public ChannelNameInvalidException() { }
    public ChannelNameInvalidException(string message) : base(message) { }
    public ChannelNameInvalidException(string message, Exception inner) : base(message, inner) { }
    protected ChannelNameInvalidException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
