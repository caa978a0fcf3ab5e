/*
 * Base class for one interpreted sample. It owns a ChannelCollection and forwards every channel
 * and value query to it. SetRawData stores the received message and also passes it to that same
 * collection, which the getters query. SampleTime is null until code in this assembly sets it.
 */
using System;
using System.Collections.Generic;
using AlteFen.DataChannels;

namespace AlteFen.DataInterpretation
{
    public abstract class DataSample
    {
        private ReceivedRawData _rawData;
        public ReceivedRawData RawData
        {
            get { return _rawData; }
        }

        public Timestamp SampleTime { get; internal set; }

        /// <summary>
        /// Protected so that subclasses can reach the collection, as ADMADataSample does when
        /// cloning.
        /// </summary>
        protected ChannelCollection _measurementData;

        internal DataSample(ChannelCollection measurementData)
        {
            this._measurementData = measurementData;
        }

        /// <summary>
        /// Each call replaces the previous raw data, both here and in the collection.
        /// </summary>
        internal void SetRawData(ReceivedRawData data)
        {
            this._rawData = data;
            _measurementData.SetRawData(this._rawData);
        }

        public Dictionary<uint, string> GetChannelIDsNames()
        { return _measurementData.GetChannelIDsNames(); }

        public IEnumerable<uint> GetChannelIDs()
        { return _measurementData.GetChannelIDs(); }

        public IEnumerable<string> GetChannelNames()
        { return _measurementData.GetChannelNames(); }

        /// <summary>
        /// A call with no IDs resolves to the parameterless overload above, not to this one. The
        /// same applies to the other params overloads.
        /// </summary>
        public IEnumerable<string> GetChannelNames(params uint[] channelIDs)
        { return _measurementData.GetChannelNames(channelIDs); }

        public uint GetChannelIDfromName(string channelName)
        { return _measurementData.GetChannelIDfromName(channelName); }

        public Channel GetChannel(uint channelID)
        { return _measurementData.GetChannel(channelID); }

        /// <summary>
        /// The results come back in whatever order the collection returns them for the given IDs.
        /// </summary>
        public IEnumerable<Channel> GetChannels(params uint[] channelIDs)
        { return _measurementData.GetChannels(channelIDs); }

        public IEnumerable<Decimal> GetValuesDecimal(params uint[] channelIDs)
        { return _measurementData.GetValuesDecimal(channelIDs); }

        public IEnumerable<double> GetValuesDouble(params uint[] channelIDs)
        { return _measurementData.GetValuesDouble(channelIDs); }

        public IEnumerable<Channel> GetChannels()
        { return _measurementData.GetChannels(); }

        public IEnumerable<Decimal> GetValuesDecimal()
        { return _measurementData.GetValuesDecimal(); }

        public IEnumerable<double> GetValuesDouble()
        { return _measurementData.GetValuesDouble(); }

        public bool Contains(uint channelID)
        { return _measurementData.Contains(channelID); }

        public ChannelType GetChannelType(uint channelID)
        {
            return _measurementData.GetChannelType(channelID);
        }
    }
}
