/*
 * Provides an exception type that stores nothing of its own; each constructor passes its message,
 * inner exception or serialization arguments directly to the Exception base class.
 */
using System;

namespace SelreBex;

[Serializable]
public class ChannelPackageNotFoundException : Exception
{
    public ChannelPackageNotFoundException() { }
    public ChannelPackageNotFoundException(string message) : base(message) { }
    public ChannelPackageNotFoundException(string message, Exception inner) : base(message, inner) { }
    protected ChannelPackageNotFoundException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
