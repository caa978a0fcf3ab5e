namespace SelreBex;

/// <summary>
/// Coding of a recording file, taken from its extension.
/// </summary>
public enum FileCoding
{
    ASCII,
    BIN,
    UNKNOWN
}
