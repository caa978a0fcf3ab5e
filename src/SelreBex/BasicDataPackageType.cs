namespace SelreBex;

/// <summary>
/// Kind of packet, identified by its leading bytes.
/// </summary>
public enum BasicDataPackageType
{
    Unknown,
    GBIN,
    GRnD,
    DeltaData,
    SteeringRobotTargetData
}
