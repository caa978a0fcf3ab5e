/*
 * Provides a serializable exception with no members beyond Exception; its public constructors take
 * an optional message and inner exception, and a protected one deserializes.
 */
using System;

namespace SelreBex;

[Serializable]
public class WrongFileWriterException : Exception
{
    public WrongFileWriterException() { }
    public WrongFileWriterException(string message) : base(message) { }
    public WrongFileWriterException(string message, Exception inner) : base(message, inner) { }
    protected WrongFileWriterException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
