/*
 * Version helpers used when working with format versions. EqualOrHighest narrows a candidate list
 * one VersionElement at a time, in the order Enum.GetValues returns them. A flagged element must
 * match the reference exactly. An unflagged element keeps the candidates with the highest
 * component not above the reference's. The method returns null if any step leaves no candidate, or
 * if more than one remains at the end. FillWithZeros turns unset parts into zeros so that versions
 * compare on all four parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlteFen.Extensions
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Gives each element's position in the four-int lists built below.
        /// </summary>
        private static Dictionary<VersionElement, int> _versionElementIndex = new Dictionary<VersionElement, int>
        {
            { VersionElement.Major, 0 },
            { VersionElement.Minor, 1 },
            { VersionElement.Build, 2 },
            { VersionElement.Revision, 3 }
        };
        
        public static Version EqualOrHighest(this Version versionToCompare, List<Version> versions, VersionElement EqualElements)
        {
            var refVersionElements = new List<int>
            {
                versionToCompare.Major,
                versionToCompare.Minor,
                versionToCompare.Build,
                versionToCompare.Revision
            };

            // Each candidate becomes a list in Major, Minor, Build, Revision order, so it can be
            // indexed by element.
            var compareVersionsElements = new List<List<int>>();

            foreach (var version in versions)
            {
                compareVersionsElements.Add(new List<int>
                {
                    version.Major,
                    version.Minor,
                    version.Build,
                    version.Revision
                });
            }
            
            foreach (VersionElement versionElement in Enum.GetValues(typeof(VersionElement)))
            {
                var equalVersions = new List<List<int>>();
                
                // Get Versions with equal element
                if (EqualElements.HasFlag(versionElement))
                {
                    foreach (var version in compareVersionsElements)
                    {
                        if (version[_versionElementIndex[versionElement]] == refVersionElements[_versionElementIndex[versionElement]])
                        {
                            equalVersions.Add(version);
                        }
                    }
                }
                // Get Versions with equal or best element
                else
                {
                    var element = 0;
                    // Sorting in ascending order means the loop sees higher qualifying components
                    // last, and equal components next to each other.
                    compareVersionsElements = compareVersionsElements.OrderBy(p => p[_versionElementIndex[versionElement]]).ToList();

                    foreach (var version in compareVersionsElements)
                    {
                        if (version[_versionElementIndex[versionElement]] > element &&
                            version[_versionElementIndex[versionElement]] <= refVersionElements[_versionElementIndex[versionElement]])
                        {
                            element = version[_versionElementIndex[versionElement]];
                            equalVersions.Clear();
                            equalVersions.Add(version);
                        }
                        else if (version[_versionElementIndex[versionElement]] == element)
                        {
                            equalVersions.Add(version);
                        }
                    }
                }
                // An empty input list, or no candidate that qualifies, gives null.
                if (equalVersions.Count == 0)
                    return null;
                compareVersionsElements = equalVersions;
            }
            // The same version listed twice leaves two candidates, so the result is null.
            if (compareVersionsElements.Count != 1)
                return null;

            return new Version(
                 compareVersionsElements[0][_versionElementIndex[VersionElement.Major]], 
                 compareVersionsElements[0][_versionElementIndex[VersionElement.Minor]], 
                 compareVersionsElements[0][_versionElementIndex[VersionElement.Build]],
                 compareVersionsElements[0][_versionElementIndex[VersionElement.Revision]]);
        }

        public static Version FillWithZeros(this Version toFill)
        {
            return new Version(toFill.Major != -1 ? toFill.Major : 0,
                toFill.Minor != -1 ? toFill.Minor : 0,
                toFill.Build != -1 ? toFill.Build : 0,
                toFill.Revision != -1 ? toFill.Revision : 0);
        }

    }
}
