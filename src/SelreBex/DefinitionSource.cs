namespace SelreBex;

/// <summary>
/// Origin of a message format definition: embedded in the library or read from a file.
/// </summary>
public enum DefinitionSource
{
    Internal,
    External
}
