namespace SelreBex;

/// <summary>
/// Data link over which a device sends one kind of data.
/// </summary>
public enum ADMADataLinkID
{
    ADMAnet,
    AddOnLatDev,
    AddOnBraking,
    AddOnDelta,
    AddOnMultiDelta,
    TargetData,
    SRData,
    ADMADebug,
    GNSSRawData
}
