/*
 * Defines a serializable exception with no state of its own. Its three public constructors pass an
 * optional message and inner exception straight to Exception.
 */
using System;

namespace SelreBex;

[Serializable]
public class ADMAInterfaceEnumException : Exception
{
    public ADMAInterfaceEnumException() { }
    public ADMAInterfaceEnumException(string message) : base(message) { }
    public ADMAInterfaceEnumException(string message, Exception inner) : base(message, inner) { }
    protected ADMAInterfaceEnumException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
