namespace SelreBex;

/// <summary>
/// Whether a reader or writer holds an open file.
/// </summary>
public enum FileState
{
    Open,
    Closed
}
