namespace SelreBex;

/// <summary>
/// Read position in a file: beginning, middle or end of file.
/// </summary>
public enum PositionState
{
    BOF,
    MOF,
    EOF
}
