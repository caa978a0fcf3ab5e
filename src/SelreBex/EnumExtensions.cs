using System;
using System.Linq;
using System.Reflection;

namespace SelreBex;

public static class EnumExtensions
{
    /// <summary>
    /// Compares 2 Enums like HasFlags does but returns also true if both flags are the same.
    /// </summary>
    public static bool EqualOneOrMoreFlag(this Enum enumToCompaer, Enum flags)
    {
        // Both values must be the same enum type and both must carry [Flags]; otherwise the result
        // is always false.
        if (flags.GetType() == enumToCompaer.GetType()
               && flags.GetType().GetCustomAttributes<FlagsAttribute>().Any()
               && enumToCompaer.GetType().GetCustomAttributes<FlagsAttribute>().Any())
        {
            // Only Int16, Int32 and Int64 underlying types are handled; byte-based and unsigned
            // enums fall through to false. Two zero values give false, because 0 & 0 is not
            // greater than 0.
            var underlyingType = Enum.GetUnderlyingType(flags.GetType()).Name;

            switch (underlyingType)
            {
                case "Int16":
                    if (((short)(object)enumToCompaer & (short)(object)flags) > 0) return true;
                    break;
                case "Int32":
                    // True if any bit overlaps, for example 0b0101 & 0b0100 gives 4.
                    if (((int)(object)enumToCompaer & (int)(object)flags) > 0) return true;
                    break;
                case "Int64":
                    if (((long)(object)enumToCompaer & (long)(object)flags) > 0) return true;
                    break;
                default:
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns -1 if the given enum has not exactly one flag set. 0 if the given flag is not in the given enum and 1 if it is
    /// </summary>
    public static int HasOneFlag(this Enum enumToCompare, Enum flags)
    {
        // Zero or several set bits both give -1.
        if (enumToCompare.CountFlagsSet() != 1) return -1;
        return enumToCompare.HasFlag(flags) ? 1 : 0;
    }

    /// <summary>
    /// Returns the amount of flags found in <paramref name="enumToCount"/>
    /// </summary>
    public static int CountFlagsSet(this Enum enumToCount)
    {
        // The unboxing cast only succeeds for enums with an int underlying type; any other
        // underlying type throws InvalidCastException.
        var i = (int)(object)enumToCount;
        var n = 0;
        // Checks all 32 bits, including the sign bit, so -1 counts as 32.
        for (var j = 0; j < 32; ++j)
            if ((i & 1 << j) == 1 << j)
                ++n;
        return n;
    }
}
