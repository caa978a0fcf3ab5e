/*
 * Defines a serializable exception without extra state. Its public constructors forward an
 * optional message and inner exception to Exception, and the protected one rebuilds from
 * serialized data.
 */
using System;

namespace SelreBex;

[Serializable]
public class ChannelNotFoundException : Exception
{
    public ChannelNotFoundException() { }
    public ChannelNotFoundException(string message) : base(message) { }
    public ChannelNotFoundException(string message, Exception inner) : base(message, inner) { }
    protected ChannelNotFoundException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
