/*
 * Declares a serializable exception type that adds no members; its constructors only forward the
 * message, the inner exception or the serialization data to the base class.
 */
using System;

namespace SelreBex;

[Serializable]
public class CalculationException : System.Exception
{
    public CalculationException() { }
    public CalculationException(string message) : base(message) { }
    public CalculationException(string message, Exception inner) : base(message, inner) { }
    protected CalculationException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
