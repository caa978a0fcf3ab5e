/*
 * Converts values between units with a fixed table of factors and maps units to and from their
 * symbol text. Conversions work only between the pairs listed: m/s² and g, and m/s, km/h and mph
 * among each other. The factors are rounded, for example 9.81 and 1.609. Converting a unit to
 * itself is not listed, so it throws like any other missing pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreBex
{
    /// <summary>
    ///     ToolBox für Einheiten
    /// </summary>
    public static class UnitToolBox
    {
        /// <summary>
        ///     Gibt Einheitenumrechnungsfaktoren an
        /// </summary>
        private static readonly Dictionary<Unit, Dictionary<Unit, decimal>> conversionFactors = new()
        {
            {Unit.MeterPerSec2, new Dictionary<Unit, decimal>
                {
                    {Unit.g,  1 / 9.81m}
                }
            },
            {Unit.g, new Dictionary<Unit, decimal> 
                {
                    { Unit.MeterPerSec2, 9.810m },
                }
            },
            {Unit.MeterPerSec, new Dictionary<Unit, decimal> 
                {
                    {Unit.KMPerHour, 3.6m},
                    {Unit.MilesPerHour, 2.237m}
                }
            },
            {Unit.KMPerHour, new Dictionary<Unit, decimal>
                {
                    {Unit.MeterPerSec,  1 / 3.6m},
                    {Unit.MilesPerHour,  1 / 1.609m},
                }
            },
            {Unit.MilesPerHour, new Dictionary<Unit, decimal>
                {
                    {Unit.MeterPerSec ,  1 / 2.237m},
                    {Unit.KMPerHour ,  1.609m},
                }
            }
        };

        /// <summary>
        ///     Gibt Einheitenbezeichnungen
        /// </summary>
        private static readonly Dictionary<Unit, string> unitNames = new()
        {
            {Unit.Minute, "min"},
            {Unit.Sec, "s"},
            {Unit.mSec, "ms" },
            {Unit.uSec, "µs" },

            {Unit.Deg, "°"},
            {Unit.DegCelcius, "°C"},
            {Unit.DegPerSec, "°/s"},
            {Unit.DegPerSec2, "°/s²"},


            {Unit.Rad, "rad"},
            {Unit.RadPerSec, "rad/s"},

            {Unit.g, "g"},
            {Unit.Meter, "m"},
            {Unit.MeterPerSec, "m/s"},
            {Unit.MeterPerSec2, "m/s²"},

            {Unit.mMeter, "mm"},
            {Unit.mMeterPerSec, "mm/s"},

            {Unit.KMPerHour, "km/h"},
            {Unit.MilesPerHour, "mph"},

            {Unit.InvMeter, "1/m"},

            {Unit.PerCent, "%"},

            {Unit.Week, "week"},

            {Unit.Ta, "Ta"},

            {Unit.mBar, "mBar" },
            {Unit.Volt, "V" },
            { Unit.Bit, "Bit" },

            {Unit.none, "-"}
        };

        /// <summary>
        /// The value is multiplied by the factor from the origin unit's table. For example, 10 m/s
        /// times 3.6 gives 36 km/h, and 100 km/h times 1/1.609 gives about 62.15 mph.
        /// </summary>
        public static decimal UnitConversion(decimal value, Unit originUnit, Unit targetUnit)
        {
            if (conversionFactors.ContainsKey(originUnit))
            {
                var originUnits = conversionFactors[originUnit];

                if (originUnits.ContainsKey(targetUnit))
                {
                    return value * originUnits[targetUnit];
                }
            }

            // Reached when either unit is missing from the table, for example g to g or m/s to g.
            throw new UnitConversionInvalidException();
        }

        /// <summary>
        ///     Gibt Einheitenzeichenkette
        /// </summary>
        public static string UnitToString(Unit unit)
        {
            if (unitNames.ContainsKey(unit)) return unitNames[unit];
            // A unit without a symbol entry gives an empty string rather than throwing.
            return string.Empty;
        }

        /// <summary>
        ///     Konvertiere String zu Unit
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Unit StringToUnit(string unit)
        {
            // The reverse lookup needs an exact, case-sensitive match: "km/h" gives KMPerHour, but
            // "KM/H" gives none.
            if (unitNames.ContainsValue(unit))
            {
                return unitNames.First(x => x.Value == unit).Key;
            }

            // Unknown text returns Unit.none, the same result as "-", so a caller cannot tell an
            // unknown symbol from the symbol for none.
            return Unit.none;
        }
    }
}
