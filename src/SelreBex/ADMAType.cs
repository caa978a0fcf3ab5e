/*
 * Names device types; members take default values counting up from zero.
 */
namespace SelreBex;

/// <summary>
/// Device types.
/// </summary>
public enum ADMAType
{
    ADMA,
    ADMA_G_Pro_P,
    ADMA_EL_P,
    ADMA_EL,
    ADMA_SSA,
    ADMA_ADIS,
    ADMA_ADIS_HSR,
    ADMA_ECO,
    ADMA_ECO_P,
    ADMA_SPEED,
    ADMA_SLIM,
    ADMA_MICRO
}
