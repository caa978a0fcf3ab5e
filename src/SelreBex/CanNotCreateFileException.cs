/*
 * Defines an exception type that carries nothing beyond Exception; the public constructors take an
 * optional message and inner exception, and a protected one deserializes.
 */
using System;

namespace SelreBex;

[Serializable]
public class CanNotCreateFileException : Exception
{
    public CanNotCreateFileException() { }
    public CanNotCreateFileException(string message) : base(message) { }
    public CanNotCreateFileException(string message, Exception inner) : base(message, inner) { }
    protected CanNotCreateFileException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
