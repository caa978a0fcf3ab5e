/*
 * Maps each ADMA device type to a flags value that ORs together the interfaces that type offers.
 * Nine types get the full set: COM, Modem, Aux, CAN1 to CAN5 and ETH1 to ETH3. ADMA_SPEED gets
 * only COM, CAN1 and ETH1 to ETH3, and ADMA_SLIM gets only COM, CAN1 and ETH1. A caller tests for
 * an interface with a bitwise AND or HasFlag against the looked-up value.
 */
using System.Collections.Generic;

namespace SelreBex
{
    /// <summary>
    ///     Interfaceconfiguration per ADMA Typ
    /// </summary>
    public static class ADMAInterfaceConfigs
    {
        /// <summary>
        /// Keys cover every type except ADMA_MICRO, which AdmaToolBox does name. Reading a missing
        /// key through the indexer throws KeyNotFoundException, so TryGetValue is the way to probe
        /// a type that may be absent.
        /// </summary>
        public static Dictionary<ADMAType, ADMAInterface> ADMAInterfaceConfigurations = new Dictionary<ADMAType, ADMAInterface>()
        {
            {ADMAType.ADMA, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_G_Pro_P, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_EL_P, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_EL, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_SSA, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_ADIS, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_ADIS_HSR, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_ECO_P, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_ECO, ADMAInterface.COM | ADMAInterface.Modem | ADMAInterface.Aux | ADMAInterface.CAN1 | ADMAInterface.CAN2 | ADMAInterface.CAN3 | ADMAInterface.CAN4 | ADMAInterface.CAN5 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_SPEED, ADMAInterface.COM | ADMAInterface.CAN1 | ADMAInterface.ETH1 | ADMAInterface.ETH2 | ADMAInterface.ETH3},
            {ADMAType.ADMA_SLIM, ADMAInterface.COM | ADMAInterface.CAN1 | ADMAInterface.ETH1}
        };
    }
}
