namespace SelreBex;

/// <summary>
/// Identifies the data format of a message. The numbers are those of the integer FormatID field
/// of a packet header and of the hexadecimal &lt;FormatID&gt; of the XML definitions.
/// </summary>
public enum FormatID
{
    UNKNOWN = 0x00,
    ADMAnet = 0x01,
    AddOnLatDev = 0x02,
    AddOnBraking = 0x03,
    AddOnDelta = 0x04,
    TargetData = 0x05,
    SRData = 0x06,
    ADMADebug = 0x07
}
