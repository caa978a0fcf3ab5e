namespace SelreBex;

/// <summary>
/// Message type named by the first four ASCII bytes of a packet header and by &lt;SelreBexID&gt;
/// of the XML definitions. A packet starting with "GBIN" is an ADMA message.
/// </summary>
public enum MessageTypeID
{
    ADMA,
    GBIN = ADMA,
    GRnD
}
