namespace SelreBex;

/// <summary>
/// Physical unit of a channel value.
/// </summary>
public enum Unit
{
    none,
    Minute,
    Sec,
    mSec,
    uSec,
    Deg,
    DegCelcius,
    DegPerSec,
    DegPerSec2,
    Rad,
    RadPerSec,
    g,
    Meter,
    MeterPerSec,
    MeterPerSec2,
    mMeter,
    mMeterPerSec,
    KMPerHour,
    MilesPerHour,
    InvMeter,
    PerCent,
    Week,
    Ta,
    mBar,
    Volt,
    Bit
}
