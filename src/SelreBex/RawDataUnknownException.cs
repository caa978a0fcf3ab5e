/*
 * Defines a serializable exception without fields of its own. The public constructors forward an
 * optional message and inner exception, and the protected one restores serialized data.
 */
using System;

namespace SelreBex;

[Serializable]
public class RawDataUnknownException : Exception
{
    public RawDataUnknownException() { }
    public RawDataUnknownException(string message) : base(message) { }
    public RawDataUnknownException(string message, Exception inner) : base(message, inner) { }
    protected RawDataUnknownException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
