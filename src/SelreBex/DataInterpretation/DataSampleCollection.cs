using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreBex.DataInterpretation
{
	/// <summary>
	/// Base class of the <see cref="DataSampleCollection{T}"/>.
	/// Holds the samples of the every TransportOut/ADMA and GNSS.
	/// </summary>
	/// <typeparam name="T">A <see cref="ADMADataSample"/> or <see cref="GNSSDataSample"/></typeparam>
	public abstract class DataSampleCollection<T> where T : DataSample
    {
        /// <summary>
        /// List of collected data samples
        /// </summary>
        protected List<T> _dataSamples = new List<T>();

        #region properties
        /// <summary>
        /// Get count of data samples in the collection
        /// </summary>
        public int Count => this._dataSamples.Count;
        #endregion

		/// <summary>
		/// Adds a data sample to the collection
		/// </summary>
		/// <param name="sample">Data sample to add</param>
		internal abstract void AddDataSample(T sample);

        #region Methods for retriving measurement data
        /// <summary>
        /// Returns a list of all data samples
        /// </summary>
        /// <returns>List of the data samples <see cref="List{T}"/></returns>
        public IEnumerable<T> GetDataSamples()
            => _dataSamples.ToList();

        /// <summary>
        /// Gets all channel numbers from the first data sample.
        /// </summary>
        /// <returns>Enumerable of <see cref="uint"/> channel numbers in this sample</returns>
        public IEnumerable<uint> GetChannelIDs()
        {
            // An empty collection returns null, not an empty sequence. Callers must check for it.
            if (this.Count == 0) return null;
            // Every sample is assumed to have the channel layout of the first one.
            return _dataSamples[0].GetChannelIDs();
        }

        /// <summary>
        /// Gets all channel names from the first data sample.
        /// </summary>
        /// <returns>List of channel name strings in this sample</returns>
        public IEnumerable<string> GetChannelNames()
        {
            if (this.Count == 0) return null;
            return _dataSamples[0].GetChannelNames();
        }
		/// <summary>
		/// Gets requested channel names from the first data sample.
		/// </summary>
		/// <returns>List of channel name strings in this sample</returns>
		public IEnumerable<string> GetChannelNames(params uint[] channelIDs)
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetChannelNames(channelIDs);
		}

		/// <summary>
		/// Get Unit names from the first data sample
		/// </summary>
		/// <returns>List of in used unit names.</returns>
		public IEnumerable<string> GetUnitNames()
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetUnitNames();
		}
		/// <summary>
		/// Get requested Unit names from the first data sample
		/// </summary>
		/// <returns>List of in used unit names.</returns>
		public IEnumerable<string> GetUnitNames(params uint[] channelIDs)
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetUnitNames(channelIDs);
		}

		/// <summary>
		/// Gets all channel numbers from the first data sample as an array.
		/// </summary>
		/// <returns>Array of <see cref="uint"/> channel numbers in this sample</returns>
		public uint[] GetChannelIDsAsArray()
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetChannelIDsAsArray();
		}

		/// <summary>
		/// Gets all channel names from the first data sample as an array.
		/// </summary>
		/// <returns>List of channel name strings in this sample</returns>
		public string[] GetChannelNamesAsArray()
        {
            if (this.Count == 0) return null;
            return _dataSamples[0].GetChannelNamesAsArray();
        }
		/// <summary>
		/// Gets requested channel names from the first data sample as an array.
		/// </summary>
		/// <returns>List of channel name strings in this sample</returns>
		public string[] GetChannelNamesAsArray(params uint[] channelIDs)
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetChannelNamesAsArray(channelIDs);
		}

		/// <summary>
		/// Get Unit names from the first data sample as an array
		/// </summary>
		/// <returns>List of in used unit names.</returns>
		public string[] GetUnitNamesAsArray()
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetUnitNamesAsArray();
		}

		/// <summary>
		/// Get Unit names from the first data sample as an array
		/// </summary>
		/// <returns>List of in used unit names.</returns>
		public string[] GetUnitNamesAsArray(params uint[] channelIDs)
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetUnitNamesAsArray(channelIDs);
		}
		/// <summary>
		/// Received values as decimals of the desired channels.
		/// </summary>
		/// <param name="channelIDs">Array of requested Channel IDs</param>
		/// <returns>List of decimal value arrays in this sample</returns>
		public decimal[,] GetValuesDecimal(params uint[] channelIDs)
        {
            if (this.Count == 0) return null;

            int channelCount = channelIDs.Length;

            // There is one row per sample and one column per requested ID. Example: 3 samples and
            // 2 IDs give [3,2].
            var returner = new decimal[Count, channelCount];

            for (int i = 0; i < Count; i++)
            {
                decimal[] buffer = _dataSamples[i].GetValuesDecimal(channelIDs).ToArray();

                for (int j = 0; j < channelCount; j++)
                {
                    // If a sample returns fewer values than requested, this index goes out of
                    // range.
                    returner[i, j] = buffer[j];
                }
            }

            return returner;
        }

        /// <summary>
        /// Gets all channel values from the data samples as decimal.
        /// </summary>
        /// <returns>List of decimal value arrays in this sample</returns>
        public decimal[,] GetValuesDecimal()
        {
            if (this.Count == 0) return null;

            // The column count is taken from the first sample only. Later samples need at least as
            // many values.
            int channelCount = _dataSamples[0].GetChannelIDs().ToList().Count;

            var returner = new decimal[Count, channelCount];

            for (int i = 0; i < Count; i++)
            {
                decimal[] buffer = _dataSamples[i].GetValuesDecimal().ToArray();

                for (int j = 0; j < channelCount; j++)
                {
                    returner[i, j] = buffer[j];
                }
            }

            return returner;
        }
		/// <summary>
		/// Received values as doubles of the desired channels.
		/// </summary>
		/// <param name="channelIDs">Array of requested channel IDs</param>
		/// <returns>List of double value arrays in this sample</returns>
		public double[,] GetValuesDouble(params uint[] channelIDs)
        {
            if (this.Count == 0) return null;

            int channelCount = channelIDs.Length;

            var returner = new double[Count, channelCount];

            for (int i = 0; i < Count; i++)
            {
                double[] buffer = _dataSamples[i].GetValuesDouble(channelIDs).ToArray();

                for (int j = 0; j < channelCount; j++)
                {
                    returner[i, j] = buffer[j];
                }
            }

            return returner;
        }

        /// <summary>
        /// Gets all channel values from the data samples as double.
        /// </summary>
        /// <returns>2D-list of double value arrays in this sample</returns>
        public double[,] GetValuesDouble()
        {
            if (this.Count == 0) return null;

            // The width comes from sample 0 here, as in the decimal version.
            int channelCount = _dataSamples[0].GetChannelIDs().ToList().Count;

            var returner = new double[Count, channelCount];

            for (int i = 0; i < Count; i++)
            {
                double[] buffer = _dataSamples[i].GetValuesDouble().ToArray();

                for (int j = 0; j < channelCount; j++)
                {
                    returner[i, j] = buffer[j];
                }
            }

            return returner;
        }

        /// <summary>
        /// Merged names of all selected channels as a string
        /// </summary>
        /// <returns></returns>
        public string GetHeader()
        {
			// An empty collection returns null here as well.
			if (this.Count == 0) return null;
			return _dataSamples[0].GetHeader();
		}

		/// <summary>
		/// Merged names of all selected channels as a string
		/// </summary>
		/// <returns></returns>
		public string GetHeader(params uint[] channelIDs)
		{
			if (this.Count == 0) return null;
			return _dataSamples[0].GetHeader(channelIDs);
		}
		#endregion
	}
}
