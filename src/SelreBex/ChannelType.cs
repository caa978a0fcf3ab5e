namespace SelreBex;

/// <summary>
/// Kind of value a channel holds.
/// </summary>
public enum ChannelType
{
    Unknown,
    Numeric,
    Bool
}
