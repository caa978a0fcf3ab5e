/*
 * Provides a serializable exception type that adds nothing to Exception; each constructor hands
 * its message, inner exception or serialization arguments to the base unchanged.
 */
using System;

namespace SelreBex;

[Serializable]
public class RawDataInvalidException : Exception
{
    public RawDataInvalidException() { }
    public RawDataInvalidException(string message) : base(message) { }
    public RawDataInvalidException(string message, Exception inner) : base(message, inner) { }
    protected RawDataInvalidException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
