namespace SelreBex;

/// <summary>
/// Where the value of a channel comes from.
/// </summary>
public enum MeasurementValueSource
{
    Unknown,
    RawDataByte,
    ExternalSet
}
