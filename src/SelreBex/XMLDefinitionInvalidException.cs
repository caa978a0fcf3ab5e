/*
 * Declares a serializable exception with no added state. The public constructors pass an optional
 * message and inner exception through, and the protected constructor rebuilds from serialized
 * data.
 */
using System;

namespace SelreBex;

[Serializable]
public class XMLDefinitionInvalidException : Exception
{
    public XMLDefinitionInvalidException() { }
    public XMLDefinitionInvalidException(string message) : base(message) { }
    public XMLDefinitionInvalidException(string message, Exception inner) : base(message, inner) { }
    protected XMLDefinitionInvalidException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
