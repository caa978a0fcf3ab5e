namespace SelreBex;

/// <summary>
/// Direction in which samples are read from a file.
/// </summary>
public enum Direction
{
    Forward,
    Backward
}
