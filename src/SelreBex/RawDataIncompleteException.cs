/*
 * Declares a serializable exception with no extra members, whose public constructors pass an
 * optional message and inner exception to Exception, plus a protected deserializing constructor.
 */
using System;

namespace SelreBex;

[Serializable]
public class RawDataIncompleteException : Exception
{
    public RawDataIncompleteException() { }
    public RawDataIncompleteException(string message) : base(message) { }
    public RawDataIncompleteException(string message, Exception inner) : base(message, inner) { }
    protected RawDataIncompleteException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
