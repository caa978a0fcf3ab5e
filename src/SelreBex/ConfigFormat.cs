namespace SelreBex;

/// <summary>
/// Coding of the device configuration announced in the dynamic header.
/// </summary>
public enum ConfigFormat
{
    Binary = 0
}
