namespace SelreBex;

/// <summary>
/// Elements of a version number. The single bits can be combined to select several elements.
/// </summary>
[Flags]
public enum VersionElement
{
    Major = 1,
    Minor = 2,
    Build = 4,
    Revision = 8
}
