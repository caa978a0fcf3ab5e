namespace SelreBex;

/// <summary>
/// Operating system whose folder naming is used.
/// </summary>
public enum OSType
{
    WINDOWS,
    LINUX
}
