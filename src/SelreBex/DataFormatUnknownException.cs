/*
 * Declares a serializable exception with no added members, whose constructors only forward an
 * optional message and inner exception, or serialization data, to Exception.
 */
using System;

namespace SelreBex;

[Serializable]
public class DataFormatUnknownException : Exception
{
    public DataFormatUnknownException() { }
    public DataFormatUnknownException(string message) : base(message) { }
    public DataFormatUnknownException(string message, Exception inner) : base(message, inner) { }
    protected DataFormatUnknownException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
