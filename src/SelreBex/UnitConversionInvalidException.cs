/*
 * Declares a serializable exception adding no state; its constructors pass through a message, an
 * inner exception or serialization info to the Exception base class unchanged.
 */
using System;

namespace SelreBex;

[Serializable]
public class UnitConversionInvalidException : Exception
{
    public UnitConversionInvalidException() { }
    public UnitConversionInvalidException(string message) : base(message) { }
    public UnitConversionInvalidException(string message, Exception inner) : base(message, inner) { }
    protected UnitConversionInvalidException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
