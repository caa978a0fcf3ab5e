/*
 * Provides a serializable exception type adding no members. Its public constructors forward an
 * optional message and inner exception, and a protected constructor restores serialized state.
 */
using System;

namespace SelreBex;

[Serializable]
public class FileFormatUnknownException : Exception
{
    public FileFormatUnknownException() { }
    public FileFormatUnknownException(string message) : base(message) { }
    public FileFormatUnknownException(string message, Exception inner) : base(message, inner) { }
    protected FileFormatUnknownException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
