/*
 * Holds the channels and channel packages of one data sample, each keyed by its ID, and is what
 * callers read IDs, names, types and values through. Definitions are added once through AddChannel
 * and AddPackage. SetRawData then hands the received bytes to every channel, and a value is worked
 * out from those bytes when it is read. ID lookups in every overload go through GetChannel, so an
 * unknown ID always ends as ChannelNotFoundException. Clone gives a separate collection of new
 * channels and packages with the same definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using AlteFen.DataInterpretation;
using AlteFen.Exceptions;

namespace AlteFen.DataChannels
{
    public class ChannelCollection : ICloneable
    {
        Dictionary<uint, Channel> _channels = new Dictionary<uint, Channel>();
        Dictionary<uint, ChannelPackage> _channelPackages = new Dictionary<uint, ChannelPackage>();

        #region Constructor
        internal ChannelCollection()
        {

        }

        /// <summary>
        /// A second channel with an ID already in use is rejected instead of replacing the first,
        /// so a definition with duplicate IDs fails as a whole.
        /// </summary>
        internal void AddChannel(Channel channel)
        {
            if (!_channels.ContainsKey(channel.ChannelID))
            {
                _channels.Add(channel.ChannelID, channel);
            }
            else
            {
                throw new Exceptions.XMLDefinitionInvalidException(
                    $"Channel ID {channel.ChannelID} is already in use. Associated Channel Name: {channel.Name}");
            }
        }

        /// <summary>
        /// Package IDs follow the same uniqueness rule as channel IDs, with their own dictionary.
        /// </summary>
        internal void AddPackage(ChannelPackage package)
        {
            if (!_channelPackages.ContainsKey(package.PackageID))
            {
                _channelPackages.Add(package.PackageID, package);
            }
            else
            {
                throw new XMLDefinitionInvalidException(
                    $"Pakage ID {package.PackageID} is already in use. Associated Pakage Name: {package.Name}");
            }
        }
        #endregion

        #region internal Methods
        /// <summary>
        /// All channels share one array copied from the received bytes, so later changes to the
        /// ReceivedRawData do not reach them. Any failure here, such as a null data or Bytes, is
        /// rethrown as RawDataInvalidException.
        /// </summary>
        internal void SetRawData(ReceivedRawData data)
        {
            try
            {
                byte[] tempArray = new byte[data.Bytes.Count];
                data.Bytes.CopyTo(tempArray, 0);
                foreach (var channel in _channels.Values)
                {
                    channel.SetRawData(tempArray);
                }
            }
            catch
            {
                throw new RawDataInvalidException();
            }
        }
        #endregion



        #region public Methods
        /// <summary>
        /// Returns all available ChannelIDs with their channel names.
        /// </summary>
        /// <returns>All available ChannelIDs this format contains.</returns>
        public Dictionary<uint, string> GetChannelIDsNames()
        {
            // A new dictionary is built on each call, so GetChannelIDs and GetChannelNames return
            // snapshots that later AddChannel calls do not change.
            Dictionary<uint, string> idsNames = new Dictionary<uint, string>();
            foreach (var channel in _channels.Values)
            {
                idsNames.Add(channel.ChannelID, channel.Name);
            }
            return idsNames;
        }

        public IEnumerable<uint> GetChannelIDs()
        {
            return GetChannelIDsNames().Keys.ToList().AsEnumerable();
        }

        public IEnumerable<string> GetChannelNames()
        {
            return GetChannelIDsNames().Values.ToList().AsEnumerable();
        }


        /// <summary>
        /// A null array gives an empty result. An unknown ID throws ChannelNotFoundException at
        /// once, because the list is built eagerly.
        /// </summary>
        public IEnumerable<string> GetChannelNames(params uint[] channelIDs)
        {
            List<string> channelNames = new List<string>();
            if (channelIDs != null)
            {
                foreach (var id in channelIDs)
                {
                    channelNames.Add(GetChannel(id).Name);
                }
            }
            return channelNames.AsEnumerable();
        }

        public uint GetChannelIDfromName(string channelName)
        {
            KeyValuePair<uint, Channel> result = default(KeyValuePair<uint, Channel>);
            try
            {
                // When several channels share a name, the first in dictionary enumeration order
                // wins. When none matches, First throws and that becomes
                // ChannelNameInvalidException.
                result = _channels.First(p => p.Value.Name == channelName);
            }
            catch
            {
                throw new ChannelNameInvalidException($"Channel Name {channelName} is not existing in this data sample.");
            }
            return result.Key;
        }


        public Channel GetChannel(uint channelID)
        {
            try
            {
                // The KeyNotFoundException from the indexer is turned into
                // ChannelNotFoundException.
                return _channels[channelID];
            }
            catch
            {
                throw new ChannelNotFoundException($"Channel ID {channelID} is not existing in this data sample.");
            }
        }

        /// <summary>
        /// Like the other yield-based overloads, this runs lazily: an unknown ID throws only when
        /// enumeration reaches it, not when the method is called.
        /// </summary>
        public IEnumerable<Channel> GetChannels(params uint[] channelIDs)
        {
            foreach (var id in channelIDs)
            {
                yield return GetChannel(id);
            }
        }

        public IEnumerable<Channel> GetChannels()
        {
            // Returns the dictionary's live value view, not a copy.
            return _channels.Values;
        }

        public IEnumerable<decimal> GetValuesDecimal(params uint[] channelIDs)
        {
            foreach (var id in channelIDs)
            {
                yield return GetChannel(id).Value;
            }
        }

        /// <summary>
        /// All values are read eagerly. Channel.Value computes from the raw data on first read and
        /// stays at decimal.MinValue when the calculation throws.
        /// </summary>
        public IEnumerable<decimal> GetValuesDecimal()
        {
            List<decimal> values = new List<decimal>();
            foreach (var channel in GetChannels())
            {
                values.Add(channel.Value);
            }
            return values.AsEnumerable();
        }

        public IEnumerable<double> GetValuesDouble(params uint[] channelIDs)
        {
            foreach (var id in channelIDs)
            {
                yield return Convert.ToDouble(GetChannel(id).Value);
            }
        }

        public IEnumerable<double> GetValuesDouble()
        {
            List<double> values = new List<double>();
            foreach (var channel in GetChannels())
            {
                values.Add(Convert.ToDouble(channel.Value));
            }
            return values.AsEnumerable();
        }

        public bool Contains(uint channelID)
        {
            return _channels.ContainsKey(channelID);
        }

        public IEnumerable<bool> Contains(params uint[] channelIDs)
        {
            foreach (var id in channelIDs)
            {
                yield return this.Contains(id);
            }

        }

        public ChannelType GetChannelType(uint channelID)
        {
            return GetChannel(channelID).ChannelType;
        }

        public IEnumerable<ChannelType> GetChannelType(params uint[] channelIDs)
        {
            foreach (var id in channelIDs)
            {
                yield return GetChannelType(id);
            }
        }
        #endregion


        /// <summary>
        /// ChannelBool and ChannelNumeric clones are rebuilt from their definitions alone, so they
        /// hold no raw data until SetRawData is called on the clone. IDs are already unique in the
        /// source, so the Add calls here cannot hit the duplicate check.
        /// </summary>
        public object Clone()
        {
            ChannelCollection clone = new ChannelCollection();
            //Erstelle geklonte Channels und hänge in die Cloned Channel Collection rein
            foreach (var channel in _channels.Values)
            {
                clone.AddChannel((Channel)channel.Clone());
            }
            foreach (var package in _channelPackages.Values)
            {
                clone.AddPackage((ChannelPackage)package.Clone());
            }
            return clone;
        }
    }
}
