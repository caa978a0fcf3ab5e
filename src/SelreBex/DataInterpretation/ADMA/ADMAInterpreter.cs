using SelreBex.DataInterpretation.ADMA.Header;
using Newtonsoft.Json.Linq;

namespace SelreBex.DataInterpretation.ADMA
{
    /// <summary>
    /// Interprets data streams or arrays from ADMA formatted data.
    /// </summary>
    public class ADMAInterpreter : DataInterpreter<ADMADataSample>
    {
        /// <summary>
        /// Return a list of all known available FormatIDs
        /// </summary>
        public IEnumerable<FormatID>? AvailableFormatIDs
        {
            get
            {
                if (messageFormats != null)
                {
                    return messageFormats.AvailableMessageFormats;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Set or get interpreter format preference.
        /// In case several formats are available for a channel, ADMA-Interpreter chooses the preferred one.
        /// </summary>
        public FormatID PreferredFormatID
        {
            get => _preferredFormatID;

            set
            {
                if (_preferredFormatID != value)
                {
                    // Only TargetData and SRData are accepted. Any other value is ignored without
                    // an error, and the previous preference stays.
                    if (value == FormatID.TargetData || value == FormatID.SRData)
                    {
                        _preferredFormatID = value;
                    }
                }
            }
        }

        /// <summary>
        /// Leading bytes that identify each basic data package type.
        /// </summary>
        private Dictionary<BasicDataPackageType, byte[]> _basicHeaderDefinitions = new()
        {
            { BasicDataPackageType.GBIN, new byte[] { 0x47, 0x42, 0x49, 0x4E } },
            { BasicDataPackageType.GRnD, new byte[] { 0x47, 0x52, 0x6e, 0x44 } },
            { BasicDataPackageType.DeltaData, new byte[] { 0xc0, 0xB5, 0x3E, 0x70 } },
            { BasicDataPackageType.SteeringRobotTargetData, new byte[] { 0xc0, 0xB5, 0x3E, 0x00 } }

        };

        private readonly MessageFormatCollection? messageFormats;

        /// <summary>
        /// This collection contains all metadata (for now of the default header definition AdmaHeader2)
        /// for the corresponding channels in the MessageFormatCollection.
        /// </summary>
        private readonly AdmaMetaDataCollection admaMetaDataCollection;

        /// <summary>
        /// Internal variable containing the input format preference.
        /// </summary>
        private FormatID _preferredFormatID = FormatID.TargetData;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ADMAInterpreter()
        {
            // The metadata collection is built from messageFormats, so it must be created after
            // it. This constructor is the only one and always sets messageFormats, which the
            // null-forgiving accesses below rely on.
            messageFormats = new MessageFormatCollection();
            admaMetaDataCollection = new AdmaMetaDataCollection(messageFormats);
        }

        /// <summary>
        /// Returns the available versions of a format.
        /// </summary>
        /// <param name="formatID"></param>
        /// <returns></returns>
        public IEnumerable<Version>? GetAvailableVersions(FormatID formatID)
        {
            if (messageFormats == null)
            {
                return null;
            }
            else
            {
                return messageFormats.GetAvailableVersions(formatID);
            }
        }

        /// <summary>
        /// Return a new DataSample with the specified FormatID. If more than one version exists, the highest version number will be used.
        /// </summary>
        /// <param name="formatID"></param>
        /// <returns></returns>
        public ADMADataSample? CreateDataSample(FormatID formatID)
        {
            var availableVersions = messageFormats!.GetAvailableVersions(formatID);
            // A format with no versions gives an empty sequence. Max over reference-type elements
            // then yields null, and that null is passed on as the version.
            var maxVer = availableVersions.Max();

            return CreateDataSample(formatID, maxVer);
        }

        /// <summary>
        /// Return a new DataSample with the specified FormatID and Version.
        /// </summary>
        /// <param name="formatID"></param>
        /// <param name="formatVersion"></param>
        /// <returns></returns>
        public ADMADataSample? CreateDataSample(FormatID formatID, Version formatVersion)
        {
            return messageFormats!.GetClonedMessageFormat(formatID, formatVersion);
        }

        /// <summary>
        /// Interprets ADMA formatted data and returns an appropriate ADMADataSample object.
        /// </summary>
        /// <param name="rawData">Incoming data stream.</param>
        /// <returns>ADMADataSample object which contains the interpreted data.</returns>
        public override ADMADataSample? CreateDataSample(Stream rawData)
        {
            return createFromStream(rawData);
        }

        /// <summary>
        /// Interprets ADMA formatted data and returns an appropriate ADMADataSample object.
        /// </summary>
        /// <param name="data">Incoming data stream.</param>
        /// <returns>ADMADataSample object which contains the interpreted data.</returns>
        internal override ADMADataSample? CreateDataSample(ReceivedData data)
        {
            // This goes through the stream-based creators, not the ReceivedData-based ones used by
            // CreateMultiDataSample. The two entry points can therefore treat the same bytes
            // differently, for example GBIN data with a zero data size.
            return CreateDataSample(data.ReceivedBytes.ToArray());
        }

        /// <summary>
        /// Interprets incoming ADMA formatted data within an byte array and parses the data into an ADMADataSample object.
        /// </summary>
        /// <param name="data">An array of bytes which contains ADMA formatted data.</param>
        /// <returns>ADMADataSample object that contains the interpreted data.</returns>
        public override ADMADataSample? CreateDataSample(byte[] data)
        {
            using var ms = new MemoryStream(data);

            var dataSampleBase = createFromStream(ms);
            if (dataSampleBase is null)
            {
                return null;
            }

            // This compares exact types, so a sample whose type derives from ADMADataSample gives
            // null here, while the Stream overload returns it unchanged.
            if (dataSampleBase.GetType() == typeof(ADMADataSample))
            {
                return dataSampleBase;
            }

            return null;
        }

        /// <summary>
        /// Not implemented: ADMA data is binary.
        /// </summary>
        /// <param name="data">Received string to parse</param>
        internal override ADMADataSample CreateDataSample(string data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Interprets one received packet and queues its ADMADataSample for DequeDataSample.
        /// Data that gives no sample is dropped.
        /// </summary>
        /// <param name="data">Received packet.</param>
        internal override void CreateMultiDataSample(ReceivedData data)
        {
            try
            {
                using var ms = new MemoryStream(data.ReceivedBytes.ToArray());
                ADMADataSample? dataSample = null;
                // Unknown has no case, so such a packet leaves dataSample null and nothing is
                // queued.
                switch (identifyMessageFormat(ms))
                {
                    case BasicDataPackageType.GBIN:
                        dataSample = createGBINGRnDDataSample(data);
                        break;

                    case BasicDataPackageType.DeltaData:
                        dataSample = createDeltaDataSample(data);
                        break;

                    case BasicDataPackageType.SteeringRobotTargetData:
                        dataSample = createTargetDataSample(data);
                        break;

                    case BasicDataPackageType.GRnD:
                        // GRnD is parsed from the stream copy, while the other types are parsed
                        // from the ReceivedData itself.
                        dataSample = createGRnDDataSample(ms);
                        break;
                }

                if (dataSample != null)
                {
                    _sampleQueue.Enqueue(dataSample);
                }
            }
            catch (Exception)
            {
                // Data that cannot be interpreted gives no sample, as in createFromStream.
            }
        }

        /// <summary>
        /// Interprets one received packet and queues its ADMADataSample for DequeDataSample.
        /// </summary>
        /// <param name="data">Received packet.</param>
        internal override void CreateMultiDataSample(byte[] data)
        {
            CreateMultiDataSample(new ReceivedData(data));
        }

        /// <summary>
        /// Not implemented: ADMA data is binary.
        /// </summary>
        /// <param name="data">Received string to parse</param>
        internal override void CreateMultiDataSample(string data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a dictionary of uints containing channelIDs and strings containing channelNames for those IDs.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <returns>ChannelIDs with corresponding ChannelNames</returns>
        public Dictionary<uint, string> GetChannelIDsNames(FormatID formatID)
        {
            // Each helper of this kind clones a fresh message format per call. The null-forgiving
            // operator means that an unknown format or version ends in NullReferenceException
            // rather than an empty result.
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelIDsNames();
        }

        /// <summary>
        /// Returns a dictionary of uints containing channelIDs and strings containing channelNames for those IDs.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>ChannelIDs with corresponding ChannelNames</returns>
        public Dictionary<uint, string> GetChannelIDsNames(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelIDsNames();
        }

        public Dictionary<uint, string> GetPackageIDsNames(FormatID formatId)
        {
            var admaDataSample = CreateDataSample(formatId)!;
            return admaDataSample.GetPackageIDsNames();
        }

        public Dictionary<uint, string> GetPackageIDsNames(FormatID formatId, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatId, formatVersion)!;
            return admaDataSample.GetPackageIDsNames();
        }

        /// <summary>
        /// Returns an IEnumarable with the channelIDs for a format.
        /// </summary>
        /// <param name="formatID">format to take channelIDs from</param>
        /// <returns>Enumerable with channelIDs from selected format</returns>
        public IEnumerable<uint> GetChannelIDs(FormatID formatID)
        {
            return admaMetaDataCollection.GetChannelIDs(formatID);
        }

        /// <summary>
        /// Returns an IEnumarable with the channelIDs for a format.
        /// </summary>
        /// <param name="formatID">format to take channelIDs from</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Enumerable with channelIDs from selected format</returns>
        public IEnumerable<uint> GetChannelIDs(FormatID formatID, Version formatVersion)
        {
            return admaMetaDataCollection.GetChannelIDs(formatID, formatVersion);
        }

        /// <summary>
        /// Return an IEnumerable with the channelIDs of a package.
        /// </summary>
        /// <param name="formatID">Format to take channelIDs from.</param>
        /// <param name="packageID">Package to take channelIDs from.</param>
        /// <returns>IEnumerable from channelids.</returns>
        public IEnumerable<uint> GetChannelIDsFromPackageID(FormatID formatID, uint packageID)
        {
            return admaMetaDataCollection.GetChannelIDsFromPackageID(formatID, packageID);
        }

        /// <summary>
        /// Return an IEnumerable with the channelIDs of a package
        /// </summary>
        /// <param name="formatID">Format to take channelIDs from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="packageID">Package to take channelIDs from.</param>
        /// <returns>IEnumerable with channelIDs from selected package.</returns>
        public IEnumerable<uint> GetChannelIDsFromPackageID(FormatID formatID, Version formatVersion, uint packageID)
        {
            return admaMetaDataCollection.GetChannelIDsFromPackageID(formatID, formatVersion, packageID);
        }

        /// <summary>
        /// Return an IEnumerable with the packages.
        /// </summary>
        /// <param name="formatID">Format to take packages from.</param>
        /// <returns>IEnumerable with packages.</returns>
        public IEnumerable<uint> GetPackagesIDs(FormatID formatID)
        {
            return admaMetaDataCollection.GetPackageIDs(formatID);
        }

        /// <summary>
        /// Return an IEnumerable with the packages
        /// </summary>
        /// <param name="formatID">Format to take packages from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>IEnumerable with packages.</returns>
        public IEnumerable<uint> GetPackagesIDs(FormatID formatID, Version formatVersion)
        {
            return admaMetaDataCollection.GetPackageIDs(formatID, formatVersion);
        }

        /// <summary>
        /// Gets the names of the channels.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from</param>
        /// <returns>enumerable with channelIDs from selected format.</returns>
        public IEnumerable<string> GetChannelNames(FormatID formatID)
        {
            return admaMetaDataCollection.GetChannelNames(formatID);
        }

        /// <summary>
        /// Gets the names of the channels.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>enumerable with channelIDs from selected format.</returns>
        public IEnumerable<string> GetChannelNames(FormatID formatID, Version formatVersion)
        {
            return admaMetaDataCollection.GetChannelNames(formatID, formatVersion);
        }

        /// <summary>
        /// Gets the packages
        /// </summary>
        /// <param name="formatID">FormatID to take channels from</param>
        /// <returns>enumerable with packages IDs from selected format.</returns>
        public IEnumerable<string> GetPackageNames(FormatID formatID)
        {
            return admaMetaDataCollection.GetPackageNames(formatID);
        }

        /// <summary>
        /// Gets the names of the packages
        /// </summary>
        /// <param name="formatID">FormatID to take packages from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>enumerable with packages IDs from selected format.</returns>
        public IEnumerable<string> GetPackageNames(FormatID formatID, Version formatVersion)
        {
            return admaMetaDataCollection.GetPackageNames(formatID, formatVersion);
        }

        /// <summary>
        /// Returns an IEnumerable containing the names of all channels with a given set of ChannelIDs in one Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="channelIDs">ChannelIDs to get names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public IEnumerable<string> GetChannelNames(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelNames(channelIDs);
        }

        /// <summary>
        /// Returns an IEnumerable containing the names of all channels with a given set of ChannelIDs in one Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public IEnumerable<string> GetChannelNames(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelNames(channelIDs);
        }

        /// <summary>
        /// Returns an IEnumerable containing the names of all packages with a given set of ChannelIDs in one Format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from</param>
        /// <param name="channelIDs">ChannelIDs to get package names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public IEnumerable<string> GetPackageNames(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetPackageNames(channelIDs);
        }

        /// <summary>
        /// Returns an IEnumerable containing the names of all packages with a given set of ChannelIDs in one format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get package names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public IEnumerable<string> GetPackageNames(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetPackageNames(channelIDs);
        }

        /// <summary>
        /// Returns an Enumerable of all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <returns>Enumerable of all Units in one Format.</returns>
        public IEnumerable<Unit> GetUnits(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnits();
        }

        /// <summary>
        /// Returns an Enumerable of all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Enumerable of all Units in one Format.</returns>
        public IEnumerable<Unit> GetUnits(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnits();
        }

        /// <summary>
        /// Returns an Enumerable of all Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="channelIDs">ChannelIDs to get Units from.</param>
        /// <returns>Enumerable of all Units corresponding to the given ChannelIDs.</returns>
        public IEnumerable<Unit> GetUnits(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnits(channelIDs);
        }

        /// <summary>
        /// Returns an Enumerable of all Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get Units from.</param>
        /// <returns>Enumerable of all Units corresponding to the given ChannelIDs.</returns>
        public IEnumerable<Unit> GetUnits(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnits(channelIDs);
        }

        /// <summary>
        /// Returns an Enumerable of all Names corresponding to all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <returns>Enumerable of all UnitNames.</returns>
        public IEnumerable<string> GetUnitNames(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitNames();
        }

        /// <summary>
        /// Returns an Enumerable of all Names corresponding to all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Enumerable of all UnitNames.</returns>
        public IEnumerable<string> GetUnitNames(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitNames();
        }

        /// <summary>
        /// Returns an Enumerable of all Names from Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="channelIDs">ChannelIDs to get UnitNames from.</param>
        /// <returns>Enumerable of all UnitNames corresponding to the given ChannelIDs.</returns>
        public IEnumerable<string> GetUnitNames(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitNames(channelIDs);
        }

        /// <summary>
        /// Returns an Enumerable of all Names from Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get UnitNames from.</param>
        /// <returns>Enumerable of all UnitNames corresponding to the given ChannelIDs.</returns>
        public IEnumerable<string> GetUnitNames(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitNames(channelIDs);
        }

        /// <summary>
        /// Returns an Array with the channelIDs for a format.
        /// </summary>
        /// <param name="formatID">format to take channelIDs from</param>
        /// <returns>Enumerable with channelIDs from selected format</returns>
        public uint[] GetChannelIDsAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelIDsAsArray();
        }

        /// <summary>
        /// Returns an Array with the channelIDs for a format.
        /// </summary>
        /// <param name="formatID">Format to take channelIDs from</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Enumerable with channelIDs from selected format</returns>
        public uint[] GetChannelIDsAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelIDsAsArray();
        }

        /// <summary>
        /// Returns an Array with the packageIDs for a format.
        /// </summary>
        /// <param name="formatID">Format to take packageIDs from</param>
        /// <returns>Enumerable with packageIDs from selected format</returns>
        public uint[] GetPackagesIDsAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetPackageIDsAsArray();
        }

        /// <summary>
        /// Returns an Array with the packageIDs for a format.
        /// </summary>
        /// <param name="formatID">Format to take packageIDs from</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Enumerable with packageIDs from selected format</returns>
        public uint[] GetPackagesIDsAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetPackageIDsAsArray();
        }

        /// <summary>
        /// Gets the names of the channels as an array.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from</param>
        /// <returns>enumerable with channelIDs from selected format.</returns>
        public string[] GetChannelNamesAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelNamesAsArray();
        }

        /// <summary>
        /// Gets the names of the channels as an array.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>enumerable with channelIDs from selected format.</returns>
        public string[] GetChannelNamesAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelNamesAsArray();
        }

        /// <summary>
        /// Gets the packages names as an array.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from.</param>
        /// <returns>enumerable with packageIDs from selected format.</returns>
        public string[] GetPackageNamesAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetPackageNamesAsArray();
        }

        /// <summary>
        /// Gets the packages names as an array.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>enumerable with packageIDs from selected format.</returns>
        public string[] GetPackageNamesAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetPackageNamesAsArray();
        }

        /// <summary>
        /// Returns an Array containing the names of all channels with a given set of ChannelIDs in one Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from</param>
        /// <param name="channelIDs">ChannelIDs to get names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public string[] GetChannelNamesAsArray(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array containing the names of all channels with a given set of ChannelIDs in one Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public string[] GetChannelNamesAsArray(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array containing the names of all packages with a given set of ChannelIDs in one format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages names from</param>
        /// <param name="channelIDs">ChannelIDs to get packages names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public string[] GetPackageNamesAsArray(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetPackageNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array containing the names of all packages with a given set of ChannelIDs in one format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages names from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get packages names from.</param>
        /// <returns>IEnumerable with names from selected channelIDs.</returns>
        public string[] GetPackageNamesAsArray(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetPackageNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array of all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <returns>Array of all Units in one Format.</returns>
        public Unit[] GetUnitsAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitsAsArray();
        }

        /// <summary>
        /// Returns an Array of all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Array of all Units in one Format.</returns>
        public Unit[] GetUnitsAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitsAsArray();
        }

        /// <summary>
        /// Returns an Array of all Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="channelIDs">ChannelIDs to get Units from.</param>
        /// <returns>Array of all Units corresponding to the given ChannelIDs.</returns>
        public Unit[] GetUnitsAsArray(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitsAsArray(channelIDs);
        }
        /// <summary>
        /// Returns an Array of all Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get Units from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get Units from.</param>
        /// <returns>Array of all Units corresponding to the given ChannelIDs.</returns>
        public Unit[] GetUnitsAsArray(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitsAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array of all Names corresponding to all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <returns>Array of all UnitNames.</returns>
        public string[] GetUnitNamesAsArray(FormatID formatID)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitNamesAsArray();
        }

        /// <summary>
        /// Returns an Array of all Names corresponding to all Units from a Format.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <returns>Array of all UnitNames.</returns>
        public string[] GetUnitNamesAsArray(FormatID formatID, Version formatVersion)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitNamesAsArray();
        }

        /// <summary>
        /// Returns an Array of all Names from Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="channelIDs">ChannelIDs to get UnitNames from.</param>
        /// <returns>Array of all UnitNames corresponding to the given ChannelIDs.</returns>
        public string[] GetUnitNamesAsArray(FormatID formatID, params uint[] channelIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetUnitNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an Array of all Names from Units corresponding to the ChannelIDs set.
        /// </summary>
        /// <param name="formatID">Format to get UnitNames from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to get UnitNames from.</param>
        /// <returns>Array of all UnitNames corresponding to the given ChannelIDs.</returns>
        public string[] GetUnitNamesAsArray(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetUnitNamesAsArray(channelIDs);
        }

        /// <summary>
        /// Returns an ChannelID for desired ChannelName.
        /// </summary>
        /// <param name="formatID">Format to select channel from</param>
        /// <param name="channelName">Name of desired channel</param>
        /// <returns>ChannelID contained in selected format</returns>
        public uint GetChannelIDfromName(FormatID formatID, string channelName)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.GetChannelIDfromName(channelName);
        }

        /// <summary>
        /// Returns an ChannelID for desired ChannelName.
        /// </summary>
        /// <param name="formatID">Format to select channel from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelName">Name of desired channel</param>
        /// <returns>ChannelID contained in selected format.</returns>
        public uint GetChannelIDfromName(FormatID formatID, Version formatVersion, string channelName)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.GetChannelIDfromName(channelName);
        }

        /// <summary>
        /// Returns format IDs for channel.
        /// </summary>
        /// <param name="channelID">Channel to search in formats.</param>
        /// <returns>All formats which contain channel.</returns>
        public List<FormatID> GetFormatIDs(uint channelID)
        {
            List<FormatID> formatIDs = new List<FormatID>();

            foreach (FormatID fID in AvailableFormatIDs!)
            {
                // Any failure while cloning or checking one format only skips that format, so the
                // result lists the formats that could be checked and contain the channel.
                try
                {
                    var resDataSample = CreateDataSample(fID)!;

                    if (resDataSample.Contains(channelID))
                    {
                        formatIDs.Add(fID);
                    }
                }
                catch
                {
                    //no channel available => do nothing
                }
            }
            return formatIDs;
        }

        /// <summary>
        /// Returns a boolean TRUE if one channelID is contained in a Format, FALSE if not.
        /// </summary>
        /// <param name="formatID">FormatID to take channel from</param>
        /// <param name="channelID">channelID to check in the selected Format</param>
        /// <returns>TRUE if channelID is contained in Format, else FALSE.</returns>
        public bool Contains(FormatID formatID, uint channelID)
        {
            var admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.Contains(channelID);
        }

        /// <summary>
        /// Returns a boolean array with true or false, depending on whether the channelIDs parameter contains specified channels 
        /// with the specified Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="channelIDs">ChannelIDs to iterate through specified Format.</param>
        /// <returns>IEnumerable of boolean containing info about containing ChannelIDs in Format.</returns>
        public IEnumerable<bool> Contains(FormatID formatID, params uint[] channelIDs)
        {
            // This is an iterator, so the sample is cloned, and any exception from an unknown
            // format is raised, only when the result is first enumerated, not when Contains is
            // called.
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;

            foreach (uint chanNum in channelIDs)
            {
                yield return admaDataSample.Contains(chanNum);
            }
        }

        /// <summary>
        /// Returns a boolean TRUE if one channelID is contained in a Format, FALSE if not.
        /// </summary>
        /// <param name="formatID">FormatID to take channel from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelID">channelID to check in the selected Format</param>
        /// <returns>TRUE if channelID is contained in Format, else FALSE.</returns>
        public bool Contains(FormatID formatID, Version formatVersion, uint channelID)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.Contains(channelID);
        }

        /// <summary>
        /// Returns a boolean array with true or false, depending on whether the channelIDs parameter contains specified channels 
        /// with the specified Format.
        /// </summary>
        /// <param name="formatID">FormatID to take channels from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="channelIDs">ChannelIDs to iterate through specified Format.</param>
        /// <returns>IEnumerable of boolean containing info about containing ChannelIDs in Format.</returns>
        public IEnumerable<bool> Contains(FormatID formatID, Version formatVersion, params uint[] channelIDs)
        {
            // Deferred like the overload above: the clone and any failure happen on enumeration.
            ADMADataSample admaDataSample = CreateDataSample(formatID, formatVersion)!;

            foreach (uint chanNum in channelIDs)
            {
                yield return admaDataSample.Contains(chanNum);
            }
        }

        /// <summary>
        /// Returns a boolean TRUE if one packageIDs is contained in a Format, FALSE if not.
        /// </summary>
        /// <param name="formatID">FormatID to take channel from.</param>
        /// <param name="packageID">chanID to check in the selected Format</param>
        /// <returns>TRUE if packageID is contained in Format, else FALSE.</returns>
        public bool ContainsPackage(FormatID formatID, uint packageID)
        {
            var admaDataSample = CreateDataSample(formatID)!;
            return admaDataSample.ContainsPackage(packageID);
        }


        /// <summary>
        /// Returns a boolean array with true or false, depending on whether the channelID parameter contains specified packages
        /// with the specified Format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from.</param>
        /// <param name="packageIDs">PackageIDs to iterate through specified Format.</param>
        /// <returns>IEnumerable of boolean containing info about containing PackageIDs in Format.</returns>
        public IEnumerable<bool> ContainsPackage(FormatID formatID, params uint[] packageIDs)
        {
            // Deferred like the Contains iterators: nothing is cloned until the result is
            // enumerated.
            ADMADataSample admaDataSample = CreateDataSample(formatID)!;

            foreach (uint pkgNum in packageIDs)
            {
                yield return admaDataSample.ContainsPackage(pkgNum);
            }
        }

        /// <summary>
        /// Returns a boolean TRUE if one packageIDs is contained in a Format, FALSE if not.
        /// </summary>
        /// <param name="formatID">FormatID to take channel from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="packageID">chanID to check in the selected Format</param>
        /// <returns>TRUE if packageID is contained in Format, else FALSE.</returns>
        public bool ContainsPackage(FormatID formatID, Version formatVersion, uint packageID)
        {
            var admaDataSample = CreateDataSample(formatID, formatVersion)!;
            return admaDataSample.ContainsPackage(packageID);
        }

        /// <summary>
        /// Returns a boolean array with true or false, depending on whether the channelID parameter contains specified packages
        /// with the specified Format.
        /// </summary>
        /// <param name="formatID">FormatID to take packages from.</param>
        /// <param name="formatVersion">Desired version of given format.</param>
        /// <param name="packageIDs">PackageIDs to iterate through specified Format.</param>
        /// <returns>IEnumerable of boolean containing info about containing ChannelIDs in Format.</returns>
        public IEnumerable<bool> ContainsPackage(FormatID formatID, Version formatVersion, params uint[] packageIDs)
        {
            ADMADataSample admaDataSample = CreateDataSample(formatID, formatVersion)!;

            foreach (uint pkgNum in packageIDs)
            {
                yield return admaDataSample.ContainsPackage(pkgNum);
            }
        }


        /// <summary>
        /// Returns Array with Format-IDs which contain desired channelID
        /// </summary>
        /// <param name="channelID">chanID</param>
        /// <returns>Array of FormatIDs.</returns>
        public FormatID[] GetFormatIDsAsArray(uint channelID)
        {
            return GetFormatIDs(channelID).ToArray();
        }

        /// <summary>
        /// Creates an ADMADataSample from raw data stream.
        /// </summary>
        /// <param name="rawData">The raw data stream.</param>
        /// <returns>Initialized ADMADataSample, or null if the data could not be interpreted.</returns>
        private ADMADataSample? createFromStream(Stream rawData)
        {
            try
            {
                switch (identifyMessageFormat(rawData))
                {
                    case BasicDataPackageType.GBIN:
                        return createGBINDataSample(rawData);

                    case BasicDataPackageType.DeltaData:
                        return createDeltaDataSample(rawData);

                    case BasicDataPackageType.SteeringRobotTargetData:
                        return createSteeringRobotTargetDataSample(rawData);

                    case BasicDataPackageType.GRnD:
                        return createGRnDDataSample(rawData);

                    case BasicDataPackageType.Unknown:
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                // Any exception, such as incomplete data, an unknown version or a missing channel,
                // becomes null, so callers see no sample rather than an error.
                return null;
            }
        }

        /// <summary>
        /// Identifies a message format (GBIN, Delta Data, Target Data) by heading bytes of the input stream.
        /// </summary>
        /// <param name="stream">The raw data stream to check.</param>
        /// <returns>Identified BasicDataPackageType, or UNKNOWN if unidentifyable.</returns>
        private BasicDataPackageType identifyMessageFormat(Stream stream)
        {
            // All four markers are four bytes long, so no marker is a prefix of another, and the
            // dictionary's enumeration order cannot change which type is found.
            foreach (var basicHeaderDefinition in _basicHeaderDefinitions)
            {
                var count = basicHeaderDefinition.Value.Length;
                // A stream with fewer than four bytes left never matches and ends as Unknown.
                // Stream.Length throws on a stream that cannot seek; createFromStream catches that
                // and returns null.
                if (stream.Length - stream.Position >= count)
                {
                    byte[] bytes = new byte[count];
                    if (stream.Read(bytes, 0, 0, count, true) == count)
                    {
                        if (bytes.SequenceEqual(basicHeaderDefinition.Value))
                        {
                            return basicHeaderDefinition.Key;
                        }
                    }
                }
            }

            return BasicDataPackageType.Unknown;
        }

        private ADMADataSample? createGBINGRnDDataSample(ReceivedData revRawData)
        {
            var admaHeader = new ADMAHeader(revRawData);
            // The version actually used may differ from the one in the header. The header's
            // version is kept in FormatVersionExpected so that the two can be compared.
            var availableVersions = messageFormats!.GetAvailableVersions(admaHeader.FormatID);
            var newVersion = admaHeader.FormatVersion.EqualOrHighest(availableVersions, VersionElement.Minor);
            var admaDataSample = messageFormats.GetClonedMessageFormat(admaHeader.FormatID, newVersion)!;

            admaDataSample.FormatVersionExpected = admaHeader.FormatVersion;
            admaDataSample.SerialNumber = admaHeader.SerialNumber;
            admaDataSample.Alias = admaHeader.Alias;
            admaDataSample.HeaderSizeInByte = admaHeader.HeaderSizeInByte;
            admaDataSample.ADMAHeader = admaHeader;

            var dataSizeInByte = admaHeader.DataSizeInByte;
            // A data size of 0 in the header means the format's own size is used. On this path
            // that is allowed only when the header version matched a format exactly. If another
            // version had to be substituted, its size cannot be assumed, and the packet is
            // rejected.
            if (dataSizeInByte == 0)
            {
                if (admaDataSample.FormatVersionExpected.Equals(admaDataSample.FormatVersionUsed))
                {
                    dataSizeInByte = admaDataSample.DataSizeInByte;
                }
                else
                {
                    throw new RawDataUnknownException();
                }
            }
            else
            {
                admaDataSample.DataSizeInByte = dataSizeInByte;
            }

            // For example, a header of 32 bytes plus data of 400 bytes gives a package of 432
            // bytes.
            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;

            admaDataSample.SetRawData(revRawData);
            // The timestamp is built from channels 3196, 3197 and 3198. A format without any of
            // them throws here, and the callers turn that into no sample.
            admaDataSample.SampleTime = new Timestamp(
                admaDataSample.GetChannel(3196)!.Value,
                admaDataSample.GetChannel(3197)!.Value,
                admaDataSample.GetChannel(3198)!.Value);

            return admaDataSample;
        }

        private ADMADataSample? createGBINDataSample(Stream rawData)
        {
            var admaHeader = new ADMAHeader(rawData);
            var availableVersions = messageFormats!.GetAvailableVersions(admaHeader.FormatID);
            var newVersion = admaHeader.FormatVersion.EqualOrHighest(availableVersions, VersionElement.Minor);
            var admaDataSample = messageFormats.GetClonedMessageFormat(admaHeader.FormatID, newVersion)!;

            admaDataSample.FormatVersionExpected = admaHeader.FormatVersion;
            admaDataSample.SerialNumber = admaHeader.SerialNumber;
            admaDataSample.Alias = admaHeader.Alias;
            admaDataSample.HeaderSizeInByte = admaHeader.HeaderSizeInByte;
            admaDataSample.ADMAHeader = admaHeader;

            var dataSizeInByte = admaHeader.DataSizeInByte;
            // Unlike createGBINGRnDDataSample, this path uses the format's own size on zero even
            // when a different version was substituted.
            if (dataSizeInByte == 0)
            {
                dataSizeInByte = admaDataSample.DataSizeInByte;
            }
            else
            {
                admaDataSample.DataSizeInByte = dataSizeInByte;
            }

            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;

            var dataBuffer = new byte[admaDataSample.PackageSizeInByte];
            // Exactly PackageSizeInByte bytes must come back from one Read. A truncated packet
            // throws instead of producing a partly filled sample.
            if (rawData.Read(dataBuffer, 0, (int)admaDataSample.PackageSizeInByte) != admaDataSample.PackageSizeInByte)
            {
                throw new RawDataIncompleteException();
            }

            var raw = new ReceivedData(dataBuffer);
            admaDataSample.SetRawData(raw);
            admaDataSample.SampleTime = new Timestamp(
                admaDataSample.GetChannel(3196)!.Value,
                admaDataSample.GetChannel(3197)!.Value,
                admaDataSample.GetChannel(3198)!.Value);

            return admaDataSample;
        }

        private ADMADataSample createGRnDDataSample(Stream rawData)
        {
            var admaHeader = new ADMAHeader(rawData);

            ChannelCollection debugChannels = new ChannelCollection();

            int receivedDataOffset = (int)admaHeader.HeaderSizeInByte;
            byte[] buffer1 = new byte[4];
            rawData.Read(buffer1, 0, receivedDataOffset, 4, true);
            // BitConverter reads in the machine's byte order. generateMemoryOffset, by contrast,
            // builds its value big-endian from bytes 2 and 3.
            uint countUINT32 = BitConverter.ToUInt32(buffer1);

            byte[] buffer2 = new byte[4];
            rawData.Read(buffer2, 0, receivedDataOffset + 4, 4, true);
            uint countFLOAT32 = BitConverter.ToUInt32(buffer2);

            // The size is computed in long before any cast to int, so two counts read from the
            // packet cannot overflow it. With both counts at uint.MaxValue, each term is about
            // 17.2e9, which still fits. The whole package, header included, must lie between the
            // current position and the end of the stream; otherwise the packet is rejected before
            // any channel is built.
            long requiredBytes = (long)receivedDataOffset + 8 + ((long)countUINT32 * 4) + ((long)countFLOAT32 * 4);
            // HeaderSizeInByte was cast to int above, so a header size above int.MaxValue shows up
            // here as a negative offset and is rejected the same way as a short stream.
            if (receivedDataOffset < 0 || requiredBytes > rawData.Length - rawData.Position)
            {
                throw new RawDataIncompleteException();
            }

            // These casts run only after the size check. For a MemoryStream, whose length fits in
            // int, each count is then far below int.MaxValue, so the casts and the byte count
            // further down cannot wrap.
            int amountUINT32 = (int)countUINT32;
            int amountFLOAT32 = (int)countFLOAT32;

            int debugDataOffset = receivedDataOffset + 4 + 4;

            // Layout after the header: two 4-byte counts, then all UINT32 values, then all FLOAT32
            // values. For example, a header of 32 bytes with 2 UINT32 and 3 FLOAT32 values puts
            // the UINT32 channels at offsets 40 and 44 and the float channels at 48, 52 and 56,
            // for 60 bytes in all. UINT32 channel IDs start at 99000 and float channel IDs start
            // at 99500.
            for (int i = 0; i < amountUINT32; i++)
            {
                debugChannels.AddChannel(
                    new ChannelNumeric(
                        $"DebugUINT32_{i}",
                        (uint)(99000 + i),
                        0,
                        DataType.UINT,
                        1,
                        1,
                        "DebugUINT32",
                        Decimal.Zero,
                        UInt32.MaxValue,
                        Decimal.One,
                        Unit.none,
                        (uint)(debugDataOffset + (i * 4)),
                        0,
                        32
                    )
                );
            }

            for (int i = 0; i < amountFLOAT32; i++)
            {
                debugChannels.AddChannel(
                    new ChannelNumeric(
                        $"DebugFLOAT_{i}",
                        (uint)(99500 + i),
                        0,
                        DataType.IEEEFloat,
                        1,
                        1,
                        "DebugFLOAT",
                        Decimal.MinValue,
                        Decimal.MaxValue,
                        Decimal.One,
                        Unit.none,
                        (uint)(debugDataOffset + (amountUINT32 * 4) + (i * 4)),
                        0,
                        32
                    )
                );
            }

            // This is the same total that was checked as requiredBytes, now in int. It always
            // includes the header, so DataSizeInByte below equals 8 + 4 × (UINT32 count + FLOAT32
            // count).
            int bytes = receivedDataOffset + 8 + (amountUINT32 * 4) + (amountFLOAT32 * 4);
            byte[] buffer = new byte[bytes];
            rawData.Read(buffer, 0, bytes);

            // The header definition is built from the counts in this packet, so every GRnD sample
            // can have its own channel set and size.
            var admaHeaderDef = new MessageFormatHeaderDefinition
            {
                SelreBexID = admaHeader.SelreBexID,
                FormatID = admaHeader.FormatID,
                FormatVersion = admaHeader.FormatVersion,
                HeaderSizeInByte = admaHeader.HeaderSizeInByte,
                DataSizeInByte = (uint)bytes - admaHeader.HeaderSizeInByte,
                FormatName = $"{admaHeader.FormatID}"
            };

            var admaDataSample = new ADMADataSample(admaHeaderDef, debugChannels);

            // No SampleTime or SerialNumber is set on this path.
            admaDataSample.ADMAHeader = admaHeader;
            admaDataSample.FormatVersionExpected = admaHeader.FormatVersion;
            admaDataSample.PackageSizeInByte = (uint)bytes;
            var raw = new ReceivedData(buffer);
            admaDataSample.SetRawData(raw);


            return admaDataSample;
        }

        private ADMADataSample? createDeltaDataSample(ReceivedData revRawData)
        {
            var memoryOffset = generateMemoryOffset(revRawData);
            var verIndex = indexCodeVersion(4000, memoryOffset);

            Version dataSampleVersion = revRawData.ReceivedBytes[verIndex + 2] switch
            {
                7 => new Version("7.0.0.0"),
                71 => new Version("7.1.0.0"),
                _ => new Version("0.0.0.0")
            };

            var admaDataSample = messageFormats!.GetClonedMessageFormat(FormatID.AddOnDelta, dataSampleVersion)!;

            admaDataSample.SetRawData(revRawData);
            admaDataSample.Alias = string.Empty;

            admaDataSample.FormatVersionExpected = dataSampleVersion;

            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;

            return admaDataSample;
        }

        private ADMADataSample? createDeltaDataSample(Stream rawData)
        {
            var memoryOffset = generateMemoryOffset(rawData);
            var verIndex = indexCodeVersion(4000, memoryOffset);
            byte[] buffer = new byte[4];

            if (rawData.Read(buffer, 0, verIndex, 4, true) != 4)
            {
                throw new RawDataIncompleteException();
            }

            Version dataSampleVersion = new Version("0.0.0.0");
            if (buffer[2] == 7)
            {
                dataSampleVersion = new Version("7.0.0.0");
            }
            else if (buffer[2] == 71)
            {
                dataSampleVersion = new Version("7.1.0.0");
            }

            var admaDataSample = messageFormats!.GetClonedMessageFormat(FormatID.AddOnDelta, dataSampleVersion)!;


            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;

            byte[] dataBuffer = new byte[admaDataSample.PackageSizeInByte];
            // The package size comes from the cloned format, not from the data. A stream holding
            // less than one full package is rejected.
            if (rawData.Read(dataBuffer, 0, (int)admaDataSample.PackageSizeInByte)
                != (int)admaDataSample.PackageSizeInByte)
            {
                throw new RawDataIncompleteException();
            }

            var raw = new ReceivedData(dataBuffer);
            admaDataSample.SetRawData(raw);
            admaDataSample.Alias = string.Empty;
            admaDataSample.FormatVersionExpected = dataSampleVersion;

            return admaDataSample;
        }

        private ADMADataSample? createTargetDataSample(ReceivedData revRawData)
        {
            Version? dataSampleVersion = null;
            var memoryOffset = generateMemoryOffset(revRawData);
            // Target data uses the address constant 3991, while delta data uses 4000. The rest of
            // the index arithmetic is shared.
            var verIndex = indexCodeVersion(3991, memoryOffset);
            var messageFormatVersionDetected = (uint)(revRawData.ReceivedBytes[verIndex] & 0x0F);

            switch (messageFormatVersionDetected)
            {
                case 3:
                    dataSampleVersion = new Version(6, 0, 0, 0);
                    break;
                case 4:
                    dataSampleVersion = new Version(7, 0, 0, 0);
                    break;
                default:
                    throw new
                        DataFormatUnknownException($"Data Format {FormatID.TargetData} available. Data Format Version not available.");
            }


            // Both target-data paths decide between SRData and TargetData only through
            // _preferredFormatID, so changing PreferredFormatID changes which format the following
            // packets are cloned from.
            var admaDataSample = messageFormats!.GetClonedMessageFormat(
                _preferredFormatID == FormatID.SRData ? FormatID.SRData : FormatID.TargetData, dataSampleVersion)!;


            // SetRawData runs before the channel reads below, which take the serial number and
            // sample time from channels 7031 and 7024. If the format lacks either channel, the
            // null-forgiving access throws, and the packet gives no sample.
            admaDataSample.SetRawData(revRawData);
            admaDataSample.SerialNumber = (uint)admaDataSample.GetChannel(7031)!.Value;
            admaDataSample.Alias = string.Empty;
            admaDataSample.FormatVersionExpected = dataSampleVersion;
            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;
            admaDataSample.SampleTime = new Timestamp(admaDataSample.GetChannel(7024)!.Value);

            return admaDataSample;
        }

        private ADMADataSample? createSteeringRobotTargetDataSample(Stream rawData)
        {
            Version? dataSampleVersion = null;
            var memoryOffset = generateMemoryOffset(rawData);
            var verIndex = indexCodeVersion(3991, memoryOffset);


            byte[] buffer = new byte[1];
            if (rawData.Read(buffer, 0, verIndex, 1, true) != 1)
            {
                throw new RawDataIncompleteException();
            }

            // As in createTargetDataSample, the version byte sits at verIndex itself, not at
            // verIndex + 2 as for delta data.
            var messageFormatVersionDetected = buffer[0] & 0x0F;

            switch (messageFormatVersionDetected)
            {
                case 3:
                    dataSampleVersion = new Version(6, 0, 0, 0);
                    break;
                case 4:
                    dataSampleVersion = new Version(7, 0, 0, 0);
                    break;
                default:
                    throw new
                        DataFormatUnknownException($"Data Format {FormatID.TargetData} available. Data Format Version not available.");
            }

            // Either branch replaces the null; an unknown version would already have thrown in the
            // switch above.
            ADMADataSample? admaDataSample = null;

            if (_preferredFormatID == FormatID.SRData)
            {
                admaDataSample = messageFormats!.GetClonedMessageFormat(FormatID.SRData, dataSampleVersion)!;
            }
            else
            {
                admaDataSample = messageFormats!.GetClonedMessageFormat(FormatID.TargetData, dataSampleVersion)!;
            }

            admaDataSample.PackageSizeInByte = admaDataSample.HeaderSizeInByte + admaDataSample.DataSizeInByte;


            byte[] dataBuffer = new byte[admaDataSample.PackageSizeInByte];
            // As for delta data, the size comes from the chosen format, so SRData and TargetData
            // may need different amounts of data.
            if (rawData.Read(dataBuffer, 0, (int)admaDataSample.PackageSizeInByte)
                != (int)admaDataSample.PackageSizeInByte)
            {
                throw new RawDataIncompleteException();
            }

            var raw = new ReceivedData(dataBuffer);
            admaDataSample.SetRawData(raw);
            admaDataSample.SerialNumber = (uint)admaDataSample.GetChannel(7031)!.Value;
            admaDataSample.Alias = string.Empty;
            admaDataSample.FormatVersionExpected = dataSampleVersion;
            admaDataSample.SampleTime = new Timestamp(admaDataSample.GetChannel(7024)!.Value);


            return admaDataSample;
        }

        /// <summary>
        /// Generates a memory offset from the first four bytes from an ADMA Package.
        /// </summary>
        /// <param name="revRawData">Ptr to the adma comm package. This is to get the memory offset field to generate the version. </param>
        /// <returns>Calculated offset</returns>
        private ushort generateMemoryOffset(ReceivedData revRawData)
        {
            // The bytes are copied to an array only to reuse the array overload, which reads bytes
            // 2 and 3.
            return generateMemoryOffset(revRawData.ReceivedBytes.ToArray());
        }

        private ushort generateMemoryOffset(Stream rawData)
        {
            var array = new byte[4];
            var readBytes = rawData.Read(array, 0, 4);
            // The stream is rewound by the bytes actually read, before the length check, so even a
            // short read leaves the position where it was. This requires a seekable stream.
            rawData.Position -= readBytes;

            if (readBytes != 4)
            {
                throw new RawDataIncompleteException();
            }

            return generateMemoryOffset(array);
        }

        private ushort generateMemoryOffset(byte[] data)
        {
            // Bytes 2 and 3 form a big-endian code, and integer division by 4 drops any remainder.
            // For example, bytes 0x01 0x00 give code 256 and offset 64; code 258 also gives 64.
            ushort memoryOffsetCode = (ushort)(data[2] << 8 | data[3]);
            ushort memoryOffset = (ushort)(memoryOffsetCode / 4);
            return memoryOffset;
        }

        /// <summary>
        /// The ushort operands are promoted to int, so an offset larger than the address constant
        /// gives a negative index rather than wrapping. For example, offset 3990 against constant
        /// 4000 gives (10 × 4) + 8 = 48.
        /// </summary>
        private int indexCodeVersion(ushort memoryAdressCodeVersion, ushort offsetMemory)
        {
            //i = (3991d - MemoryOffset) * 4 + 8
            var index = (memoryAdressCodeVersion - offsetMemory) * 4 + 8;
            return index;
        }
    }
}
