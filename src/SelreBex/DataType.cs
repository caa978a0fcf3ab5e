namespace SelreBex;

/// <summary>
/// Binary coding of a channel value in the raw data, as named by &lt;DataType&gt; of the XML
/// definitions.
/// </summary>
public enum DataType
{
    BOOL,
    INT,
    UINT,
    IEEEFloat,
    DOUBLE,
    GSFloat
}
