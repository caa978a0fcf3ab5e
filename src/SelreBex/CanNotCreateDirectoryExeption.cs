/*
 * Provides a serializable exception with no fields of its own. Every constructor hands its
 * arguments unchanged to Exception, including the protected one that restores serialized data.
 */
using System;

namespace SelreBex;

[Serializable]
public class CanNotCreateDirectoryExeption : Exception
{
    public CanNotCreateDirectoryExeption() { }
    public CanNotCreateDirectoryExeption(string message) : base(message) { }
    public CanNotCreateDirectoryExeption(string message, Exception inner) : base(message, inner) { }
    protected CanNotCreateDirectoryExeption(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
