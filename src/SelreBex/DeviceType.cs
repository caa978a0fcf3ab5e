namespace SelreBex;

/// <summary>
/// Family of the device that sent the data.
/// </summary>
public enum DeviceType
{
    ADMA,
    GNSS
}
