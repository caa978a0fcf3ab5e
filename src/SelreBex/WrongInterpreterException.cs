/*
 * Defines a serializable exception type that stores nothing itself; every constructor forwards its
 * message, inner exception or serialization data directly to Exception.
 */
using System;

namespace SelreBex;

[Serializable]
public class WrongInterpreterException : Exception
{
    public WrongInterpreterException() { }
    public WrongInterpreterException(string message) : base(message) { }
    public WrongInterpreterException(string message, Exception inner) : base(message, inner) { }
    protected WrongInterpreterException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
