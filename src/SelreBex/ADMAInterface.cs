namespace SelreBex;

/// <summary>
/// Interfaces of a device, one bit each, so that a set of interfaces can be combined.
/// </summary>
[Flags]
public enum ADMAInterface : int
{
    COM = 1 << 0,
    Modem = 1 << 1,
    Aux = 1 << 2,
    CAN1 = 1 << 3,
    CAN2 = 1 << 4,
    CAN3 = 1 << 5,
    CAN4 = 1 << 6,
    CAN5 = 1 << 7,
    ETH1 = 1 << 8,
    ETH2 = 1 << 9,
    ETH3 = 1 << 10
}
