using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreBex.DataInterpretation.ADMA
{
    /// <summary>
    /// Snapshot of every loaded format, built once from a MessageFormatCollection. Each FormatID
    /// present here has at least one version, so highestVersion always holds a key for every
    /// FormatID found in the other dictionaries.
    /// </summary>
    internal class AdmaMetaDataCollection

    {
        /// <summary>
        /// Contains the  higher versioned ADMADataSample.
        /// Key = FormatID
        /// Value = Version
        /// </summary>
        private readonly Dictionary<FormatID, System.Version> highestVersion = new Dictionary<FormatID, System.Version>();

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// </summary>
        private readonly Dictionary<FormatID, Dictionary<System.Version, IEnumerable<uint>>> channelIDs =
            new Dictionary<FormatID, Dictionary<System.Version, IEnumerable<uint>>>();

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// </summary>
        private readonly Dictionary<FormatID, Dictionary<System.Version, IEnumerable<string>>> channelNames =
            new Dictionary<FormatID, Dictionary<System.Version, IEnumerable<string>>>();

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// </summary>
        private readonly Dictionary<FormatID, Dictionary<System.Version, IEnumerable<uint>>> packageIDs =
            new Dictionary<FormatID, Dictionary<System.Version, IEnumerable<uint>>>();

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// </summary>
        private readonly Dictionary<FormatID, Dictionary<System.Version, IEnumerable<string>>> packageNames =
            new Dictionary<FormatID, Dictionary<System.Version, IEnumerable<string>>>();

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// Key3 = PackageID
        /// </summary>
        private readonly Dictionary<FormatID, Dictionary<System.Version, Dictionary<uint, List<uint>>>> channelIDsFromPackagID =
            new Dictionary<FormatID, Dictionary<System.Version, Dictionary<uint, List<uint>>>>();


        internal AdmaMetaDataCollection(MessageFormatCollection collection)
        {
            // Iterates the enum rather than the collection, so formats loaded by the collection
            // but missing from FormatID cannot appear, and each FormatID is added at most once.
            foreach (FormatID ID in Enum.GetValues(typeof(FormatID)))
            {
                if (!collection.ContainsDataFormat(ID))
                {
                    continue;
                }

                var versions = collection.GetAvailableVersions(ID);
                // A format with no versions gets no entry at all; the single-argument getters
                // depend on this, since they index highestVersion without checking it.
                if (versions == null || versions.Count == 0)
                {
                    continue;
                }

                // We want empty collection definitions. so
                // dictionary definition is placed here.
                Dictionary<System.Version, IEnumerable<uint>> channelIDsTag = new Dictionary<System.Version, IEnumerable<uint>>();
                // These per-format dictionaries are added to the outer maps only after all
                // versions are processed, so a throw mid-loop leaves no half-filled format behind.
                Dictionary<System.Version, IEnumerable<string>> channelNamesTag = new Dictionary<System.Version, IEnumerable<string>>();
                Dictionary<System.Version, IEnumerable<uint>> packageIDsTag = new Dictionary<System.Version, IEnumerable<uint>>();
                Dictionary<System.Version, IEnumerable<string>> packageNamesTag = new Dictionary<System.Version, IEnumerable<string>>();
                Dictionary<System.Version, Dictionary<uint, List<uint>>> channelIDsFromPackageIDs = new Dictionary<System.Version, Dictionary<uint, List<uint>>>();

                foreach (var version in versions)
                {
                    if (!this.highestVersion.ContainsKey(ID))
                    {
                        this.highestVersion.Add(ID, version);
                    }

                    if (this.highestVersion[ID].CompareTo(version) < 0)
                    {
                        this.highestVersion[ID] = version;
                    }

                    // A cloned sample is read here, so the stored sequences come from the clone
                    // and not from the collection's own definitions.
                    var dataSample = collection.GetClonedMessageFormat(ID, version);

                    // Dictionary.Add throws on a repeated version; the versions come from the keys
                    // of one dictionary, so each appears once.
                    channelIDsTag.Add(version, dataSample.GetChannelIDs());
                    channelNamesTag.Add(version, dataSample.GetChannelNames());
                    packageIDsTag.Add(version, dataSample.GetPackageIDs());
                    packageNamesTag.Add(version, dataSample.GetPackageNames());

                    Dictionary<uint, List<uint>> channelsFromPackageId = new Dictionary<uint, List<uint>>();
                    // Reads back the package IDs just stored for this version, so the channel map
                    // has exactly one entry per listed package ID. A duplicate package ID would
                    // make Add throw.
                    foreach (var packageID in packageIDsTag[version])
                    {
                        // ToList copies the channel IDs now, so later enumeration does not go back
                        // to the cloned sample.
                        channelsFromPackageId.Add(packageID, dataSample.GetChannelIDsFromPackageID(packageID).ToList());
                    }
                    channelIDsFromPackageIDs.Add(version, channelsFromPackageId);
                }

                channelIDs.Add(ID, channelIDsTag);
                packageIDs.Add(ID, packageIDsTag);
                channelNames.Add(ID, channelNamesTag);
                packageNames.Add(ID, packageNamesTag);
                channelIDsFromPackagID.Add(ID, channelIDsFromPackageIDs);
            }
        }

        /// <summary>
        /// Gets the ChannelIds for a given FormatID and 
        /// DataSample Version if available. Otherwise
        /// returns an empty enumerator if not available.
        /// If no version is provided the highest available is returned.
        /// </summary>
        /// <param name="formatID">Format ID which should be considered.</param>
        internal IEnumerable<uint> GetChannelIDs(FormatID formatID)
        {
            if (!this.channelIDs.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            // Safe to index highestVersion: any key in channelIDs was added together with a
            // highestVersion entry.
            return this.channelIDs[formatID][this.highestVersion[formatID]];
        }

        /// <summary>
        /// Unknown format or version returns an empty sequence rather than throwing.
        /// </summary>
        internal IEnumerable<uint> GetChannelIDs(FormatID formatID, System.Version version)
        {
            if (!this.channelIDs.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            if (!this.channelIDs[formatID].ContainsKey(version))
            {
                return Enumerable.Empty<uint>();
            }

            return this.channelIDs[formatID][version];
        }

        /// <summary>
        /// Uses the highest version; an unknown format or package ID gives an empty sequence.
        /// </summary>
        internal IEnumerable<uint> GetChannelIDsFromPackageID(FormatID formatID, uint packageID)
        {
            if (!this.channelIDsFromPackagID.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            if (!this.channelIDsFromPackagID[formatID][this.highestVersion[formatID]].ContainsKey(packageID))
            {
                return Enumerable.Empty<uint>();
            }
            return this.channelIDsFromPackagID[formatID][this.highestVersion[formatID]][packageID];
        }

        /// <summary>
        /// Empty sequence when format, version or package ID is unknown. The returned List is the
        /// stored instance, not a copy.
        /// </summary>
        internal IEnumerable<uint> GetChannelIDsFromPackageID(FormatID formatID, System.Version version, uint packageID)
        {
            if (!this.channelIDsFromPackagID.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            if (!this.channelIDsFromPackagID[formatID].ContainsKey(version))
            {
                return Enumerable.Empty<uint>();
            }

            if (!this.channelIDsFromPackagID[formatID][version].ContainsKey(packageID))
            {
                return Enumerable.Empty<uint>();
            }
            return this.channelIDsFromPackagID[formatID][version][packageID];
        }

        /// <summary>
        /// Gets the PackageIDs for a given FormatID and 
        /// DataSample Version if available. Otherwise
        /// returns an empty enumerator if not available.
        /// If no version is provided the highest available is returned.
        /// </summary>
        /// <param name="formatID">Format ID which should be considered.</param>
        internal IEnumerable<uint> GetPackageIDs(FormatID formatID)
        {
            if (!this.packageIDs.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            return this.packageIDs[formatID][this.highestVersion[formatID]];
        }

        /// <summary>
        /// Unknown format or version returns an empty sequence rather than throwing.
        /// </summary>
        internal IEnumerable<uint> GetPackageIDs(FormatID formatID, System.Version version)
        {
            if (!this.packageIDs.ContainsKey(formatID))
            {
                return Enumerable.Empty<uint>();
            }

            if (!this.packageIDs[formatID].ContainsKey(version))
            {
                return Enumerable.Empty<uint>();
            }

            return this.packageIDs[formatID][version];
        }

        /// <summary>
        /// Gets the ChannelNames for a given FormatID and 
        /// DataSample Version if available. Otherwise
        /// returns an empty enumerator if not available.
        /// If no version is provided the highest available is returned.
        /// </summary>
        /// <param name="formatID">Format ID which should be considered.</param>
        internal IEnumerable<string> GetChannelNames(FormatID formatID)
        {
            if (!this.channelNames.ContainsKey(formatID))
            {
                return Enumerable.Empty<string>();
            }

            return this.channelNames[formatID][this.highestVersion[formatID]];
        }

        /// <summary>
        /// Unknown format or version returns an empty sequence rather than throwing.
        /// </summary>
        internal IEnumerable<string> GetChannelNames(FormatID formatID, System.Version version)
        {
            if (!this.channelNames.ContainsKey(formatID))
            {
                return Enumerable.Empty<string>();
            }

            if (!this.channelNames[formatID].ContainsKey(version))
            {
                return Enumerable.Empty<string>();
            }

            return this.channelNames[formatID][version];
        }

        /// <summary>
        /// Gets the PackageNames for a given FormatID and 
        /// DataSample Version if available. Otherwise
        /// returns an empty enumerator if not available.
        /// If no version is provided the highest available is returned.
        /// </summary>
        /// <param name="formatID">Format ID which should be considered.</param>
        internal IEnumerable<string> GetPackageNames(FormatID formatID)
        {
            if (!this.packageNames.ContainsKey(formatID))
            {
                return Enumerable.Empty<string>();
            }

            return this.packageNames[formatID][this.highestVersion[formatID]];
        }

        /// <summary>
        /// Unknown format or version returns an empty sequence rather than throwing.
        /// </summary>
        internal IEnumerable<string> GetPackageNames(FormatID formatID, System.Version version)
        {
            if (!this.packageNames.ContainsKey(formatID))
            {
                return Enumerable.Empty<string>();
            }

            if (!this.packageNames[formatID].ContainsKey(version))
            {
                return Enumerable.Empty<string>();
            }

            return this.packageNames[formatID][version];
        }
    }
}
