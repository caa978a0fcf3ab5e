/*
 * Defines a serializable exception that holds no state of its own; its constructors forward a
 * message, inner exception or serialization data to Exception.
 */
using System;

namespace SelreBex;

[Serializable]
public class NoFilePathSetException : Exception
{
    public NoFilePathSetException() { }
    public NoFilePathSetException(string message) : base(message) { }
    public NoFilePathSetException(string message, Exception inner) : base(message, inner) { }
    protected NoFilePathSetException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
