namespace SelreBex;

/// <summary>
/// Message ID of a GNSS binary message header. NONE means that no header was recognised.
/// </summary>
public enum NMEAMessageID
{
    NONE = 0
}
