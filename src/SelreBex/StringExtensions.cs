using System.Collections.Generic;

namespace SelreBex;

public static class StringExtensions
{
    /// <summary>
    /// Determines if the given String Array contains one or more equal strings
    /// </summary>
    public static bool ContainsEqualStrings(this string[] strings)
    {
        // Null entries are allowed and count as duplicates of each other; an empty array gives
        // false.
        HashSet<string> stringHashSet = new HashSet<string>();

        foreach (var str in strings)
        {
            if (stringHashSet.Contains(str))
            {
                return true;
            }
            else
            {
                stringHashSet.Add(str);
            }
        }

        return false;
    }
}
