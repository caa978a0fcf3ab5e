using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreBex.DataInterpretation
{
	/// <summary>
	/// Baic clas to work with acquisition data samples and a collection of them.
	/// Also gives access to the raw data sample.
	/// </summary>
	public abstract class DataSample
    {
		/// <summary>
		/// This stays null until SetRawData or SetRawDataCloned is called.
		/// </summary>
		ReceivedData _rawData;
		/// <summary>
		/// Collection of received measurement data
		/// </summary>
        protected ChannelCollection _measurementData;

        #region Properties
        /// <summary>
        /// Received byte collection as <see cref="ReceivedData"/>
        /// with <see cref="System.DateTime"/> timestamp.
        /// </summary>
        public ReceivedData RawData => _rawData;
        /// <summary>
        /// <see cref="SelreBex.DataInterpretation.Timestamp"/> of the received
        /// Data Sample
        /// </summary>
        public Timestamp SampleTime { get; internal set; }
		/// <summary>
		/// Not evaluated Package size in byte. Can be read from header 
		/// of ADMA and GNSS, but is not explicitly needed. Serves at the moment
		/// more makers for main parsing for the log files.
		/// </summary>
		public uint PackageSizeInByte { get; internal set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor to build a data sample
        /// </summary>
        /// <param name="measurementData"></param>
        internal DataSample(ChannelCollection measurementData)
        {
            // GNSS samples pass null here. Every channel, unit and value method below dereferences
            // _measurementData and needs a non-null collection.
            this._measurementData = measurementData;
        }
        #endregion

		/// <summary>
		/// Deep copy of the data sample.
		/// </summary>
		/// <returns>Cloned data sample.</returns>
		public abstract DataSample DeepClone();

        #region Setter
        /// <summary>
        /// Set data sample raw data bytes and <see cref="DateTime"/> timestamp
        /// </summary>
        /// <param name="data">Raw data received</param>
        internal void SetRawData(ReceivedData data)
        {
            // The field is set first, so the channel collection receives the same instance that
            // RawData returns.
            _rawData = data;
			// The null check lets samples without a channel collection, such as GNSS samples,
			// still hold raw bytes.
			_measurementData?.SetRawData(_rawData);
		}
		/// <summary>
		/// Set data sample raw data bytes and <see cref="DateTime"/> timestamp as clone
		/// </summary>
		/// <param name="data">Raw data received</param>
		internal void SetRawDataCloned(ReceivedData data)
		{
			// The clone is stored only on the sample. The channel collection is not updated here.
			_rawData = data.DeepClone();
		}
		#endregion

		#region Methods for Channel and Unit information

		/// <summary>
		/// Channel IDs and Names of channel unit combination available.
		/// </summary>
		/// <returns>Dictionary <paramref name="uint"/>, <paramref name="string"/></returns>
		public Dictionary<uint, string> GetChannelIDsNames()
            => _measurementData.GetChannelIDsNames();
		/// <summary>
		/// Package IDs and Names available.
		/// </summary>
		public Dictionary<uint, string> GetPackageIDsNames()
			=> _measurementData.GetPackageIDsNames();

		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the channels available in the measurement data.</returns>
		public IEnumerable<uint> GetChannelIDs()
            => _measurementData.GetChannelIDs();
		/// <summary>
		/// Names of the package that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the package available in the measurement data.</returns>
		public IEnumerable<uint> GetPackageIDs()
			=> _measurementData.GetPackageIDs();
		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the channels available in the measurement data.</returns>
		public IEnumerable<string> GetChannelNames()
            => _measurementData.GetChannelNames();
		/// <summary>
		/// Names of the packages that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the channels available in the measurement data.</returns>
		public IEnumerable<string> GetPackageNames()
			=> _measurementData.GetPackageNames();
		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the channels available in the measurement data.</returns>
		public IEnumerable<string> GetChannelNames(params uint[] channelIDs)
            => _measurementData.GetChannelNames(channelIDs);
		/// <summary>
		/// Names of the package that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Enumerable Name of the package available in the measurement data.</returns>
		public IEnumerable<string> GetPackageNames(params uint[] packageIDs)
			=> _measurementData.GetPackageNames(packageIDs);

		/// <summary>
		/// Get the units of the channels in the measurement data.
		/// </summary>
		/// <returns>Units of the measurement data channels</returns>
		public IEnumerable<Unit> GetUnits()
            => _measurementData.GetUnits();
		/// <summary>
		/// Get the units of the channels in the measurement data.
		/// </summary>
		/// <returns>Units of the measurement data channels</returns>
		public IEnumerable<Unit> GetUnits(params uint[] channelIDs)
            => _measurementData.GetUnits(channelIDs);

		/// <summary>
		/// Names of the desired units to work with.
		/// </summary>
		/// <returns>Enumerable of names of the used channel units.</returns>
		public IEnumerable<string> GetUnitNames()
            => _measurementData.GetUnitNames();
		/// <summary>
		/// Names of the desired units to work with.
		/// </summary>
		/// <returns>Enumerable of names of the used channel units.</returns>
		public IEnumerable<string> GetUnitNames(params uint[] channelIDs)
            => _measurementData.GetUnitNames(channelIDs);

		/// <summary>
		/// Merged units of all selected channels as a string
		/// </summary>
		/// <returns></returns>
		public string GetHeaderUnits()
			=> _measurementData.GetHeaderUnits();
		/// <summary>
		/// Merged units of all desired channels as a string
		/// </summary>
		/// <returns></returns>
		public string GetHeaderUnits(params uint[] channelIDs)
			=> _measurementData.GetHeaderUnits(channelIDs);

		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the channels available in the measurement data.</returns>
		public uint[] GetChannelIDsAsArray()
            => _measurementData.GetChannelIDsAsArray();
		/// <summary>
		/// Names of the packages that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the packages available in the measurement data.</returns>
		public uint[] GetPackageIDsAsArray()
			=> _measurementData.GetPackageIDsAsArray();
		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the channels available in the measurement data.</returns>
		public string[] GetChannelNamesAsArray()
            => _measurementData.GetChannelNamesAsArray();
		/// <summary>
		/// Names of the packages that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the packages available in the measurement data.</returns>
		public string[] GetPackageNamesAsArray()
			=> _measurementData.GetPackageNamesAsArray();
		/// <summary>
		/// Names of the channels that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the channels available in the measurement data.</returns>
		public string[] GetChannelNamesAsArray(params uint[] channelIDs)
            => _measurementData.GetChannelNamesAsArray(channelIDs);
		/// <summary>
		/// Names of the packages that are available in the groups measurement Data.
		/// </summary>
		/// <returns>Name of the packages available in the measurement data.</returns>
		public string[] GetPackageNamesAsArray(params uint[] packageIDs)
			=> _measurementData.GetPackageNamesAsArray(packageIDs);

		/// <summary>
		/// Get the units of the channels in the measurement data.
		/// </summary>
		/// <returns>Units of the measurement data channels</returns>
		public Unit[] GetUnitsAsArray()
            => _measurementData.GetUnitsAsArray();
		/// <summary>
		/// Get the units of the channels in the measurement data.
		/// </summary>
		/// <returns>Units of the measurement data channels</returns>
		public Unit[] GetUnitsAsArray(params uint[] channelIDs)
            => _measurementData.GetUnitsAsArray(channelIDs);
		/// <summary>
		/// Names of the desired units to work with.
		/// </summary>
		/// <returns>Array of names of the used channel units.</returns>
		public string[] GetUnitNamesAsArray()
            => _measurementData.GetUnitNamesAsArray();
		/// <summary>
		/// Names of the desired units to work with.
		/// </summary>
		/// <returns>Array of names of the used channel units.</returns>
		public string[] GetUnitNamesAsArray(params uint[] channelIDs)
            => _measurementData.GetUnitNamesAsArray(channelIDs);

		/// <summary>
		/// Get Channel ID from channel name.
		/// </summary>
		/// <param name="channelName">Channel name</param>
		/// <returns>Channel ID <paramref name="uint"/> or <c>uint.MaxValue</c></returns>
		public uint GetChannelIDfromName(string channelName)
			=> _measurementData.GetChannelIDfromName(channelName);
		/// <summary>
		/// Get Channel ID's from package ID
		/// </summary>
		/// <param name="packageID">package ID</param>
		/// <returns>Channel IDs as <see cref="IEnumerable{T}"/></returns>
		public IEnumerable<uint> GetChannelIDsFromPackageID(uint packageID)
			=> _measurementData.GetChannelIDsFromPackageID(packageID);

		/// <summary>
		/// Get the channel of the received data package  by Channel ID.
		/// </summary>
		/// <param name="channelID">ID of channel</param>
		/// <returns>Channel containing value and unit information</returns>
		public Channel GetChannel(uint channelID)
            => _measurementData.GetChannel(channelID);
		/// <summary>
		/// Get the channels of the received data package by Channel IDs.
		/// </summary>
		/// <param name="channelIDs">Enumerated array of channel IDs</param>
		/// <returns>IEnumerable of <see cref="Channel"/> containing value and unit information</returns>
		public IEnumerable<Channel> GetChannels(params uint[] channelIDs)
            => _measurementData.GetChannels(channelIDs);

		/// <summary>
		/// Get the channel package of the received data package by package ID.
		/// </summary>
		/// <param name="packageID">ID of the package</param>
		/// <returns>Channel package containing value and unit information</returns>
		public ChannelPackage GetPackage(uint packageID)
			=> _measurementData.GetPackage(packageID);

		/// <summary>
		/// Get the packages of the received data package
		/// </summary>
		/// <param name="packageIDs">ID's of the package</param>
		/// <returns>Channel packages containing value and unit information</returns>
		public IEnumerable<ChannelPackage> GetPackages(params uint[] packageIDs)
			=> _measurementData.GetPackages(packageIDs);
		/// <summary>
		/// Get the packages of the received data package
		/// with all values of the data package
		/// </summary>
		/// <returns>Channel packages containing value and unit information</returns>
		public IEnumerable<ChannelPackage> GetPackages()
			=> _measurementData.GetPackages();

		/// <summary>
		/// Received values as decimals of the desired channels.
		/// </summary>
		/// <param name="channelIDs">Array of requested Channel IDs</param>
		/// <returns>List of decimal values of the channels</returns>
		public IEnumerable<decimal> GetValuesDecimal(params uint[] channelIDs)
            => _measurementData.GetValuesDecimal(channelIDs);
		/// <summary>
		/// Received values as doubles of the desired channels.
		/// </summary>
		/// <param name="channelIDs">Array of requested channel IDs</param>
		/// <returns>List of double values of the channels</returns>
		public IEnumerable<double> GetValuesDouble(params uint[] channelIDs)
            => _measurementData.GetValuesDouble(channelIDs);
		/// <summary>
		/// Get all channel in the last sample
		/// </summary>
		/// <returns><see cref="IEnumerable{T}"/> of all channels in the last sample</returns>
		public IEnumerable<Channel> GetChannels()
            => _measurementData.GetChannels();

		/// <summary>
		/// All received channel values of the last sample as decimal
		/// </summary>
		/// <returns>Collection of decimal values</returns>
		public IEnumerable<decimal> GetValuesDecimal()
            => _measurementData.GetValuesDecimal();
		/// <summary>
		/// All received channel values of the last sample as double
		/// </summary>
		/// <returns>Collection of double values</returns>
		public IEnumerable<double> GetValuesDouble()
            => _measurementData.GetValuesDouble();
		/// <summary>
		/// All received channel values of the last sample as a block of values
		/// as string
		/// </summary>
		/// <returns>Csv string</returns>
		public string GetValuesString()
            => _measurementData.GetValuesString();
		/// <summary>
		/// All selected channels values of the last sample as a block of values
		/// as string
		/// </summary>
		/// <returns>Csv string</returns>
		public string GetValuesString(params uint[] channelIDs)
            => _measurementData.GetValuesString(channelIDs);
		/// <summary>
		/// Checks if the <see cref="ChannelCollection"/> contains a spcefied channel ID
		/// </summary>
		/// <param name="channelID">Requested channel ID</param>
		/// <returns><c>true</c> ChannelID available, else <c>false</c>.</returns>
		public bool Contains(uint channelID)
            => _measurementData.Contains(channelID);
        /// <summary>
        /// Checks if the <see cref="DataSample"/> contains a spcefied channel IDs
        /// </summary>
        /// <param name="channelIDs">Requested channel IDs</param>
        /// <returns><c>true</c> ChannelID available, else <c>false</c>.</returns>
        public IEnumerable<bool> Contains(params uint[] channelIDs)
        {
            // The results are produced lazily. Each lookup runs only when the caller enumerates
            // it, and again on every new enumeration.
            foreach (var channelID in channelIDs) yield return this.Contains(channelID);
        }
		/// <summary>
		/// Checks if the <see cref="ChannelCollection"/> contains a spcefied package ID
		/// </summary>
		/// <param name="packageID">Requested package ID</param>
		/// <returns><c>true</c> PackageID available, else <c>false</c>.</returns>
		public bool ContainsPackage(uint packageID)
			=> _measurementData.ContainsPackage(packageID);
		/// <summary>
		/// Checks if the <see cref="DataSample"/> contains a spcefied package IDs
		/// </summary>
		/// <param name="packageIDs">Requested package IDs</param>
		/// <returns><c>true</c> PackageID available, else <c>false</c>.</returns>
		public IEnumerable<bool> ContainsPackage(params uint[] packageIDs)
		{
			// This is lazy in the same way as Contains: nothing is checked until enumeration.
			foreach (var packageID in packageIDs) yield return this.ContainsPackage(packageID);
		}

		/// <summary>
		/// Gets the value type of the selected channel
		/// </summary>
		/// <param name="channelID">Selected channel ID</param>
		/// <returns>Value data type</returns>
		public ChannelType GetChannelType(uint channelID)
            => _measurementData.GetChannelType(channelID);
		/// <summary>
		/// Gets the value type of the selected channels
		/// </summary>
		/// <param name="channelIDs">Selected channel ids</param>
		/// <returns>Value data types</returns>
		public IEnumerable<ChannelType> GetChannelType(params uint[] channelIDs)
            => _measurementData.GetChannelType(channelIDs);

		/// <summary>
		/// Merged names of all selected channels as a string
		/// </summary>
		/// <returns></returns>
		public string GetHeader()
			=> _measurementData.GetHeader();
		/// <summary>
		/// Merged names of all selected channels as a string
		/// </summary>
		/// <returns></returns>
		public string GetHeader(params uint[] channelIDs)
			=> _measurementData.GetHeader(channelIDs);
		#endregion
	}
}
