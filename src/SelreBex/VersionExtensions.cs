using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreBex;

public static class VersionExtensions
{
    // Represents which element of the versio-number should be filtered
    private static Dictionary<VersionElement, int> _versionElementIndex = new Dictionary<VersionElement, int>
    {
        { VersionElement.Major, 0 },
        { VersionElement.Minor, 1 },
        { VersionElement.Build, 2 },
        { VersionElement.Revision, 3 }
    };

    /// <summary>
    /// Filters element by element in enum order. Flagged elements must match exactly; for the
    /// others, the highest value not above versionToCompare's is kept. Null is returned if nothing
    /// is left, or if more than one candidate remains.
    /// </summary>
    public static Version EqualOrHighest(this Version versionToCompare, List<Version> versions, VersionElement EqualElements)
    {
        List<int> versionToCompareList = new List<int>()
        {
            versionToCompare.Major,
            versionToCompare.Minor,
            versionToCompare.Build,
            versionToCompare.Revision
        };

        List<List<int>> versionsList = new List<List<int>>();

        foreach (Version a in versions)
        {
            versionsList.Add(new List<int>()
            {
                a.Major,
                a.Minor,
                a.Build,
                a.Revision
            });
        }

        foreach (VersionElement ve in Enum.GetValues(typeof(VersionElement)))
        {
            List<List<int>> remainingElements = new();

            if (EqualElements.HasFlag(ve))
            {
                foreach (var c in versionsList)
                {
                    if (c[_versionElementIndex[ve]] == versionToCompareList[_versionElementIndex[ve]])
                    {
                        remainingElements.Add(c);
                    }
                }

                if (remainingElements.Count == 0) return null;

                versionsList = remainingElements;
                continue;
            }

            // Starting at -1 with a strict > test means a candidate's -1 (unset Build or Revision)
            // is only kept through the == branch while nothing higher has been found. An unset
            // element of versionToCompare counts as 0 here, so a candidate's 0 is not above it.
            int highestVersionOfElement = -1;

            // Ascending order means that once a higher value is found, the list is cleared and
            // rebuilt from that value upward.
            versionsList = versionsList.OrderBy(p => p[_versionElementIndex[ve]]).ToList();

            foreach (var c in versionsList)
            {
                if (c[_versionElementIndex[ve]] > highestVersionOfElement && c[_versionElementIndex[ve]] <= Math.Max(versionToCompareList[_versionElementIndex[ve]], 0))
                {
                    highestVersionOfElement = c[_versionElementIndex[ve]];
                    remainingElements.Clear();
                    remainingElements.Add(c);
                }
                else if (c[_versionElementIndex[ve]] == highestVersionOfElement)
                {
                    remainingElements.Add(c);
                }
            }

            if (remainingElements.Count == 0) return null;

            versionsList = remainingElements;
        }

        if (versionsList.Count != 1) return null;

        // Unset (-1) elements are left out, so a two- or three-part candidate comes back as it was.
        return Version.Parse(string.Join(".", versionsList[0].TakeWhile(element => element >= 0)));
    }

    /// <summary>
    /// Calculates if a version is between two versions
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentException"></exception>
    public static bool InRange(this Version toCompare, Version minVersion, Version maxVersion, bool equalMinVersion = false, bool equalMaxVersion = false)
    {
        if (toCompare == null || minVersion == null || maxVersion == null)
            throw new ArgumentNullException();

        if (minVersion.CompareTo(maxVersion) > 0)
            throw new ArgumentException("Min version cannot be greater than max version.");

        // With the default false flags both ends are exclusive. Example: 1.5 lies in (1.0, 2.0),
        // but 1.0 does not.
        int minComparer = equalMinVersion ? 0 : 1;
        int maxComparer = equalMaxVersion ? 0 : -1;

        return toCompare.CompareTo(minVersion) >= minComparer &&
               toCompare.CompareTo(maxVersion) <= maxComparer;
    }

    public static Version FillWithZeros(this Version toFill)
    {
        return new Version(toFill.Major != -1 ? toFill.Major : 0,
                           toFill.Minor != -1 ? toFill.Minor : 0,
                           toFill.Build != -1 ? toFill.Build : 0,
                           toFill.Revision != -1 ? toFill.Revision : 0
            );
    }

    /// <summary>
    /// Parses a byte array to a version
    /// </summary>
    public static Version Parse(this byte[] data)
    {
        // Bytes are read in little-endian order: data[3] is Major and data[0] is Revision. At
        // least 4 elements are required.
        return new Version(data[3], data[2], data[1], data[0]);
    }

    /// <summary>
    /// Parses a char array to a version
    /// </summary>
    public static Version Parse(char[] data)
    {
        // Char code values, not digit characters, become the components, for example '1' gives 49.
        return new Version(data[3], data[2], data[1], data[0]);
    }

    /// <summary>
    /// Determines if a version is higher than or equal to another version
    /// </summary>
    /// <param name="EqualElements">Flags to define which elements should exactly be the same</param>
    public static bool HigherOrEqual(this Version versionToCompare, Version version, VersionElement EqualElements)
    {
        var arrToCompare = new int[] { versionToCompare.Major, versionToCompare.Minor, versionToCompare.Build, versionToCompare.Revision };
        var toComparison = new int[] { version.Major, version.Minor, version.Build, version.Revision };

        // The non-flagged elements are compared in order, so the first one that is higher decides.
        // Example: 2.0 against 1.5 returns true, because Major 2 > 1.
        bool isHigher = false;
        foreach (VersionElement ve in Enum.GetValues(typeof(VersionElement)))
        {
            if (EqualElements.HasFlag(ve))
            {
                if (arrToCompare[IndexOfVersionElement(ve)] == toComparison[IndexOfVersionElement(ve)]) continue;
                else return false;
            }
            else
            {
                if (!isHigher && arrToCompare[IndexOfVersionElement(ve)] < toComparison[IndexOfVersionElement(ve)]) return false;
                isHigher |= arrToCompare[IndexOfVersionElement(ve)] > toComparison[IndexOfVersionElement(ve)];
            }
        }

        return true;
    }

    /// <summary>
    /// return the index of a <see cref="VersionElement"/> 
    /// </summary>
    private static int IndexOfVersionElement(VersionElement versionElement)
    {
        // 99 is returned for values that are not a single element, such as combined flags, and
        // indexing with it would throw.
        int returnValue = 99;

        switch (versionElement)
        {
            case VersionElement.Major:
                returnValue = 0;
                break;
            case VersionElement.Minor:
                returnValue = 1;
                break;
            case VersionElement.Build:
                returnValue = 2;
                break;
            case VersionElement.Revision:
                returnValue = 3;
                break;
        }

        return returnValue;
    }
}
