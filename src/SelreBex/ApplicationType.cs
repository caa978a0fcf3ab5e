namespace SelreBex;

/// <summary>
/// Programs that use the library; each has its own folder name.
/// </summary>
public enum ApplicationType
{
    Unknown,
    EthernetLogger,
    ADMADataLoggerCLI,
    ADMADataLogger,
    ADMAPP,
    ADMADataConverter,
    MATLABDataLogger
}
