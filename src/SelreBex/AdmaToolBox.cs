/*
 * Static helpers that turn ADMA device types, serial numbers, format IDs and data link IDs into
 * display text, and convert between data link IDs and format IDs. The two ID conversions are not
 * exact inverses. AddOnMultiDelta becomes FormatID.AddOnDelta, and that maps back to
 * ADMADataLinkID.AddOnDelta, so a round trip loses the multi variant. The helpers do not all
 * handle unknown input the same way: some return a fallback text and others throw.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelreBex
{
    public static class AdmaToolBox
    {
        /// <summary>
        /// Konvertiere ADMA Type Id in String 
        /// </summary>
        /// <param name="type">admaType Id</param>
        /// <returns>string description</returns>
        public static string AdmaTypeToString(ADMAType type)
        {
            // Any type not listed, including values outside the enum, falls to the default and
            // yields "ADMA N/A" rather than throwing.
            switch (type)
            {
                case ADMAType.ADMA: return "ADMA";
                case ADMAType.ADMA_G_Pro_P: return "ADMA G Pro+";
                case ADMAType.ADMA_EL_P: return "ADMA EL+";
                case ADMAType.ADMA_EL: return "ADMA EL";
                case ADMAType.ADMA_SSA: return "ADMA SSA";
                case ADMAType.ADMA_ADIS: return "ADMA ADIS";
                case ADMAType.ADMA_ADIS_HSR: return "ADMA ADIS HSR";
                case ADMAType.ADMA_ECO: return "ADMA ECO";
                case ADMAType.ADMA_ECO_P: return "ADMA ECO+";                
                case ADMAType.ADMA_SPEED: return "ADMA SPEED";
                case ADMAType.ADMA_SLIM: return "ADMA SLIM";
                case ADMAType.ADMA_MICRO: return "ADMA MICRO";

                default: return "ADMA N/A";
            }
        }
        
        /// <summary>
        /// ADMA SerialNumber to parsable String
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>Fomratted ADMA Serailnumber</returns>
        public static string AdmaSNToString(uint serialNumber)
        {
            // From 21000 upward a hyphen is inserted after the first two digits, for example 21345
            // becomes "21-345". Lower numbers stay plain, so 20999 stays "20999".
            if (serialNumber >= 21000)
            {
                return serialNumber.ToString().Insert(2,"-");
            }
            else
            { 
                return $"{serialNumber}";
            }

        }

        /// <summary>
        /// Konvertiere FormatID in String
        /// </summary>
        /// <param name="formatID"></param>
        /// <returns></returns>
        public static string FormatIDToString(FormatID formatID)
        {
            // Both UNKNOWN and any unlisted value give "UNKNOWN", so this conversion never throws.
            switch (formatID)
            {
                case FormatID.ADMAnet: return "ADMAnet";
                case FormatID.AddOnLatDev: return "AddOn LatDev";
                case FormatID.AddOnBraking: return "AddOn Braking";
                case FormatID.AddOnDelta: return "AddOn Delta";
                case FormatID.TargetData: return "Target";
                case FormatID.SRData: return "SR";
                case FormatID.ADMADebug: return "DEBUG";
                case FormatID.UNKNOWN: return "UNKNOWN";
                default: return "UNKNOWN";
            }
        }

        /// <summary>
        /// Wandle ADMAData to String
        /// </summary>
        /// <param name="admaDataLinkID"></param>
        /// <returns>descipritve string</returns>
        public static string DataLinkIDToString(ADMADataLinkID admaDataLinkID)
        {
            string retValue;
            // Unlike FormatIDToString, any unlisted value, GNSSRawData among them, throws
            // SwitchExpressionException. AddOnMultiDelta shares the text "AddOnDelta" with
            // AddOnDelta, so the text does not identify the link uniquely.
            switch (admaDataLinkID)
            {
                case ADMADataLinkID.ADMAnet: retValue = "ADMAnet"; break;
                case ADMADataLinkID.AddOnBraking: retValue = "AddOnBraking"; break;
                case ADMADataLinkID.AddOnDelta: retValue = "AddOnDelta"; break;
                case ADMADataLinkID.AddOnMultiDelta: retValue = "AddOnDelta"; break;
                case ADMADataLinkID.AddOnLatDev: retValue = "AddOnLatDev"; break;
                case ADMADataLinkID.TargetData: retValue = "TargetData"; break;
                case ADMADataLinkID.SRData: retValue = "SR"; break;
                case ADMADataLinkID.ADMADebug: retValue = "DEBUG"; break;
                default: throw new SwitchExpressionException(admaDataLinkID);
            }

            return retValue;
        }

        /// <summary>
        /// Konvertiere ADMADatLinkID in FormatID
        /// </summary>
        /// <param name="admaDataLink"></param>
        /// <returns></returns>
        public static FormatID GetFormatID(ADMADataLinkID admaDataLink)
        {
            FormatID retValue;
            // AddOnMultiDelta collapses onto FormatID.AddOnDelta. GNSSRawData and any unlisted
            // value throw a plain Exception, so a caller cannot get a FormatID for raw GNSS links.
            switch (admaDataLink)
            {
                case ADMADataLinkID.ADMAnet: retValue = FormatID.ADMAnet; break;
                case ADMADataLinkID.AddOnLatDev: retValue = FormatID.AddOnLatDev; break;
                case ADMADataLinkID.AddOnBraking: retValue = FormatID.AddOnBraking; break;
                case ADMADataLinkID.AddOnDelta: retValue = FormatID.AddOnDelta; break;
                case ADMADataLinkID.AddOnMultiDelta: retValue = FormatID.AddOnDelta; break;
                case ADMADataLinkID.SRData: retValue = FormatID.SRData; break;
                case ADMADataLinkID.TargetData: retValue = FormatID.TargetData; break;
                case ADMADataLinkID.ADMADebug: retValue = FormatID.ADMADebug; break;
                case ADMADataLinkID.GNSSRawData: throw new Exception();
                default: throw new Exception();
            }

            return retValue;
        }

        /// <summary>
        /// Konvertiere FormatID in ADMaDatalinkID
        /// </summary>
        /// <param name="formatID">formatID to be converted</param>
        /// <returns>ADMADataLinkID</returns>
        /// <exception cref="Exception"></exception>
        public static ADMADataLinkID GetDataLinkID(FormatID formatID)
        {
            ADMADataLinkID retValue;
            // UNKNOWN and unlisted values throw. FormatID.AddOnDelta always maps to
            // ADMADataLinkID.AddOnDelta and never to AddOnMultiDelta.
            switch (formatID)
            {

                case FormatID.UNKNOWN: throw new Exception();
                case FormatID.ADMAnet: retValue = ADMADataLinkID.ADMAnet; break;
                case FormatID.AddOnLatDev: retValue = ADMADataLinkID.AddOnLatDev; break;
                case FormatID.AddOnBraking: retValue = ADMADataLinkID.AddOnBraking; break;
                case FormatID.AddOnDelta: retValue = ADMADataLinkID.AddOnDelta; break;
                case FormatID.TargetData: retValue = ADMADataLinkID.TargetData; break;
                case FormatID.SRData: retValue = ADMADataLinkID.SRData; break;
                case FormatID.ADMADebug: retValue = ADMADataLinkID.ADMADebug; break;
                default: throw new Exception();
            }
            return retValue;
        }
    }
}
