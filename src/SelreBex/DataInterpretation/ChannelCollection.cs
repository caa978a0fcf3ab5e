/*
 * Holds the channels and packages built from a data definition, each keyed by its own ID, and
 * answers lookups by ID, name, unit and type. Raw data enters through SetRawData, which hands one
 * byte array to every channel. The value getters then read Channel.Value, which computes each
 * value on first access. Methods taking an ID list skip unknown IDs, so their results follow the
 * input order and can be shorter than it. Methods without arguments follow the dictionaries'
 * enumeration order, so a header and a value line taken from the same unchanged collection line up
 * column for column.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Collections;

namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Gathering all data channels and the corresponding data packages 
    /// </summary>
    public class ChannelCollection :  ICloneable
    {
        #region Variablen
        /// <summary>
        /// Keyed by ChannelID. AddChannel refuses a second entry with the same key, so every key
        /// equals its channel's ChannelID.
        /// </summary>
        private Dictionary<uint, Channel> _channels = new Dictionary<uint, Channel>();
        /// <summary>
        /// Keyed by PackageID. A package holds only channel IDs, while the channel objects
        /// themselves live in _channels.
        /// </summary>
        private Dictionary<uint, ChannelPackage> _channelPackages = new Dictionary<uint, ChannelPackage>();
        #endregion
        #region Funktionen
        #region constructor, initialisierung mit ID
        //Wird nur vom Factory gestartet: CreateChannelCollectionfromXML(XmlNode dataSpecification)
        internal ChannelCollection() { }
        #endregion
        #region ChannelAdd
        /// <summary>
        /// A duplicate ID throws instead of overwriting. When built by the factory, this makes the
        /// whole definition fail.
        /// </summary>
        internal void AddChannel(Channel channel)
        {
            if(!_channels.ContainsKey(channel.ChannelID))
            {
                _channels.Add(channel.ChannelID, channel);
            }
            else throw new XMLDefinitionInvalidException($"Channel ID {channel.ChannelID} is already in use. Associated Channel Name: {channel.Name}");
        }
        #endregion
        #region PackageAdd
        /// <summary>
        /// Same rule as AddChannel, applied to package IDs.
        /// </summary>
        internal void AddPackage(ChannelPackage package)
        {
            if(!_channelPackages.ContainsKey(package.PackageID))
            {
                _channelPackages.Add(package.PackageID, package);
            }
            else throw new XMLDefinitionInvalidException($"Pakage ID {package.PackageID} is already in use. Associated Pakage Name: {package.Name}");
        }
        #endregion
        #region Weiterleiten
        /// <summary>
        /// Gibt Rohdaten an jeden Kanal weiter
        /// </summary>
        /// <param name="data"></param>
        internal void SetRawData(ReceivedData data)
        {
            // Any failure here, such as a null data argument or null ReceivedBytes, is replaced by
            // RawDataInvalidException, and the original exception is not attached.
            try
            {
                //List zu Array
                byte[] convertedrawData = new byte[data.ReceivedBytes.Count];
                // Every channel receives a reference to this one array. A channel reading its bits
                // therefore sees the bytes of this call.
                data.ReceivedBytes.CopyTo(convertedrawData, 0);
                //Übergabe konvertierter Rohdaten an Kanäle
                foreach (Channel channel in _channels.Values)
                {
                    // Only the buffer reference is swapped. A channel whose _value is already
                    // computed or set keeps it, because recalculation happens only while _value is
                    // decimal.MinValue.
                    channel.SetRawData(convertedrawData);
                }

            }
            catch
            {
                throw new RawDataInvalidException();
            }
        }    
        #endregion
        #region Getter
        /// <summary>
        /// A new dictionary is built on each call. Add cannot collide here because the keys of
        /// _channels are exactly the ChannelIDs.
        /// </summary>
        public Dictionary<uint, string> GetChannelIDsNames()
        {
            Dictionary<uint, string> namesID = new Dictionary<uint, string>();

            foreach (Channel channel in _channels.Values)
            {
                namesID.Add(channel.ChannelID, channel.Name);
            }
            return namesID;
        }

        public Dictionary<uint, string> GetPackageIDsNames()
        {
            Dictionary<uint, string> namesID = new Dictionary<uint, string>();

            foreach (ChannelPackage package in _channelPackages.Values)
            {
                namesID.Add(package.PackageID, package.Name);
            }
            return namesID;
        }

        public IEnumerable<uint> GetChannelIDs()
        {
            // The list is a snapshot, so callers can change neither the collection nor its key set
            // through it.
            return GetChannelIDsNames().Keys.ToList().AsEnumerable();
        }

        public IEnumerable<uint> GetPackageIDs()
        {
            return _channelPackages.Keys.ToList().AsEnumerable();
        }

        public IEnumerable<string> GetChannelNames()
        {
            return GetChannelIDsNames().Values.ToList().AsEnumerable();
        }

        public IEnumerable<string> GetPackageNames()
        {
            return GetPackageIDsNames().Values.ToList().AsEnumerable();
        }

        /// <summary>
        /// Example: for IDs {5, 99, 5}, where 99 is unknown, the result holds the name of channel 5
        /// twice, and nothing for 99.
        /// </summary>
        public IEnumerable<string> GetChannelNames(params uint[] channelIDs)
        {
            List<string?> channelNames = new List<string?>();
            foreach (Channel? channel in GetChannels(channelIDs))
            {
                if (channel != null)
                {
                    channelNames.Add(channel.Name);
                }
            }
            return channelNames.AsEnumerable();

        }

        public IEnumerable<string> GetPackageNames(params uint[] packageIDs)
        {
            List<string?> packageNames = new List<string?>();

            foreach (ChannelPackage? package in GetPackages(packageIDs))
            {
                if (package != null)
                {
                    packageNames.Add(package.Name);
                }
            }

            return packageNames.AsEnumerable();
        }

        public IEnumerable<Unit> GetUnits()
        {
            // The full ID array is passed through the ID-based overload, so the units come out in
            // the same order as GetChannelIDs.
            return GetUnits(GetChannelIDs().ToArray());
        }

        public IEnumerable<Unit> GetUnits(params uint[] channelIDs)
        {
            List<Unit> Units = new List<Unit>();
            foreach (Channel? channel in GetChannels(channelIDs))
            {
                if (channel != null)
                {
                    Units.Add(channel.Unit);
                }
            }
            return Units.AsEnumerable();
        }

        public IEnumerable<string> GetUnitNames()
        {
            return GetUnitNames(GetChannelIDs().ToArray());
        }

        public IEnumerable<string> GetUnitNames(params uint[] channelIDs)
        {
            List<string?> UnitNames = new List<string?>();
            foreach (Channel? channel in GetChannels(channelIDs))
            {
                if (channel != null)
                {
                    // A null unit text becomes an empty string. Every found channel therefore
                    // still contributes one entry, and the list stays aligned with GetHeader.
                    UnitNames.Add(UnitToolBox.UnitToString(channel.Unit) ?? "");
                }
            }
            return UnitNames.AsEnumerable();
        }


        /// <summary>
        /// Each of these array getters rebuilds the name dictionary on every call.
        /// </summary>
        public uint[] GetChannelIDsAsArray()
        {
            return GetChannelIDsNames().Keys.ToArray();
        }

        public uint[] GetPackageIDsAsArray()
        {
            return GetPackageIDsNames().Keys.ToArray();
        }

        public string[] GetChannelNamesAsArray()
        {
            return GetChannelIDsNames().Values.ToArray();
        }

        public string[] GetPackageNamesAsArray()
        {
            return GetPackageIDsNames().Values.ToArray();
        }

        public string[] GetChannelNamesAsArray(params uint[] channelIDs)
        {
            return GetChannelNames(channelIDs).ToArray();
        }

        public string[] GetPackageNamesAsArray(params uint[] packageIDs)
        {
            return GetPackageNames(packageIDs).ToArray();
        }

        public Unit[] GetUnitsAsArray()
        {
            return GetUnits().ToArray();
        }

        public Unit[] GetUnitsAsArray(params uint[] channelIDs)
        {
            return GetUnits(channelIDs).ToArray();
        }

        public string[] GetUnitNamesAsArray()
        {
            return GetUnitNames().ToArray();
        }

        public string[] GetUnitNamesAsArray(params uint[] channelIDs)
        {
            return GetUnitNames(channelIDs).ToArray();
        }

        /// <summary>
        /// This is a linear search, and the first channel whose name matches exactly
        /// (case-sensitive) in enumeration order wins. Channel names are not checked for
        /// uniqueness.
        /// </summary>
        public uint GetChannelIDfromName(string channelName)
        {
            KeyValuePair<uint, Channel> kvp = new KeyValuePair<uint, Channel>();
            try
            {
                kvp = _channels.First(p => p.Value.Name == channelName);
            }
            catch
            {
                // If no name matches, First throws and 0 is returned. 0 is also a valid key if a
                // channel was defined with ID 0.
                return 0;
            }

            return kvp.Key;
        }
        public IEnumerable<uint>? GetChannelIDsFromPackageID(uint packageID)
        {
            if (_channelPackages.ContainsKey(packageID))
            {
                // Returns the package's own ID sequence rather than a copy. An unknown package
                // yields null instead of an empty sequence.
                return _channelPackages[packageID].ChannelIDs;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Unknown IDs give null rather than an exception, which the list overloads rely on for
        /// their filtering.
        /// </summary>
        public Channel? GetChannel(uint channelID)
        {
            if (_channels.ContainsKey(channelID))
            {
                return _channels[channelID];
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<Channel> GetChannels(params uint[] channelIDs)
        {
            List<Channel> chs = new List<Channel>();
            foreach (uint id in channelIDs)
            {
                Channel? ch = GetChannel(id);
                if (ch != null)
                {
                    chs.Add(ch);
                }
            }
            return chs.AsEnumerable();
        }

        public IEnumerable<Channel> GetChannels()
        {
            // Returns the dictionary's live value collection, not a snapshot.
            return _channels.Values.AsEnumerable();
        }

        public ChannelPackage? GetPackage(uint packageID)
        {
            if (_channelPackages.ContainsKey(packageID))
            {
                return _channelPackages[packageID];
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<ChannelPackage> GetPackages(params uint[] packageIDs)
        {
            List<ChannelPackage> cps = new List<ChannelPackage>();
            foreach (uint id in packageIDs)
            {
                ChannelPackage? cp = GetPackage(id);
                if (cp != null)
                {
                    cps.Add(cp);
                }
            }
            return cps.AsEnumerable();
        }
        public IEnumerable<ChannelPackage> GetPackages()
        {
            return _channelPackages.Values.AsEnumerable();
        }

        /// <summary>
        /// Values of defined Channels as an array 
        /// </summary>
        /// <param name="channelIDs">IDs of preferred Channels</param>
        /// <returns>decimal[]</returns>
        public IEnumerable<decimal> GetValuesDecimal(params uint[] channelIDs)
        {
            List<decimal> vals = new List<decimal>();
            foreach (uint id in channelIDs)
            {
                Channel? ch = GetChannel(id);
                if (ch != null)
                {
                    // Reading Value triggers the lazy calculation. If that calculation throws, the
                    // base getter swallows the error, so a failed channel yields decimal.MinValue
                    // here instead of an exception.
                    vals.Add(ch.Value);
                }
            }
            return vals.AsEnumerable();
        }

        public IEnumerable<decimal> GetValuesDecimal()
        {
            List<decimal> vals = new List<decimal>();
            foreach (Channel channel in GetChannels())
            {
                if (channel != null)
                {
                    vals.Add(channel.Value);
                }
            }
            return vals.AsEnumerable();
        }

        /// <summary>
        /// Values of defined Channels as an double array 
        /// </summary>
        /// <param name="channelIDs">IDs of preferred Channels</param>
        /// <returns>double[]</returns>
        public IEnumerable<double> GetValuesDouble(params uint[] channelIDs)
        {
            List<double> vals = new List<double>();
            foreach (uint id in channelIDs)
            {
                Channel? ch = GetChannel(id);
                if (ch != null)
                {
                    // Converting decimal to double may round. A failed channel's decimal.MinValue
                    // arrives as roughly -7.9e28.
                    vals.Add(Convert.ToDouble(ch.Value));
                }
            }
            return vals.AsEnumerable();
        }

        public IEnumerable<double> GetValuesDouble()
        {
            List<double> vals = new List<double>();
            foreach (Channel channel in GetChannels())
            {
                if (channel != null)
                {
                    vals.Add(Convert.ToDouble(channel.Value));
                }
            }
            return vals.AsEnumerable();
        }

        /// <summary>
        /// Values of defined Channels as string
        /// </summary>
        /// <returns>string</returns>
        public string GetValuesString()
        {
            return GetValuesString(GetChannelIDs().ToArray());
        }

        public string GetValuesString(params uint[] channelIDs)
        { 
            // 10000 is only the initial capacity, and the builder grows as needed.
            StringBuilder sb = new StringBuilder(10000);
            foreach (Channel? ch in GetChannels(channelIDs))
            {
                // Invariant culture fixes the decimal point as '.', and every value is followed by
                // a comma. Example: values 1.5 and -2 give "1.5,-2,".
                if (ch != null)
                    sb.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},", ch.Value));
                    
                
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks if ID is available in channel collection
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        public bool Contains(uint channelID)
        {
            return _channels.ContainsKey(channelID);
        }

        /// <summary>
        /// Checks if IDs are available in channel collection
        /// </summary>
        /// <param name="channelIDs"></param>
        /// <returns></returns>
        public IEnumerable<bool> Contains(params uint[] channelIDs)
        {
            // Evaluated lazily, so each enumeration checks the collection as it is at that moment.
            foreach (uint id in channelIDs)
            {
                yield return Contains(id);
            }
        }


        public bool ContainsPackage(uint packageID)
        {
            return _channelPackages.ContainsKey(packageID);
        }


        public IEnumerable<bool> ContainsPackage(params uint[] packageIDs)
        {
            foreach (uint id in packageIDs)
            {
                yield return ContainsPackage(id);
            }
        }


        /// <summary>
        /// Type of a defined Channel
        /// </summary>
        /// <param name="channelID">ID of preferred Channel</param>
        /// <returns>ChannelDataType</returns>
        public ChannelType GetChannelType(uint channelID)
        {
            Channel? ch = GetChannel(channelID);
            if (ch != null)
            {
                return ch.ChannelType;
            }
            else
            {
                // An unknown ID yields ChannelType.Unknown instead of throwing, so the list
                // overload returns one entry per input ID.
                return ChannelType.Unknown;
            }
        }

        public IEnumerable<ChannelType> GetChannelType(params uint[] channelIDs)
        {
            foreach (uint id in channelIDs)
            {
                yield return GetChannelType(id);
            }
        }

        public string GetHeader()
        {
            return GetHeader(GetChannelIDs().ToArray());
        }

        public string GetHeader(params uint[] channelIDs)
        {
            // Names are written as they stand, each followed by a comma, in the same order
            // GetValuesString uses for the same IDs.
            StringBuilder sb = new StringBuilder(10000);
            foreach (Channel? ch in GetChannels(channelIDs))
            {
                if (ch != null)
                    sb.Append($"{ch.Name},");
            }
            return sb.ToString();
        }
        public string GetHeaderUnits()
        {
            return GetHeaderUnits(GetChannelIDs().ToArray());
        }
        public string GetHeaderUnits(params uint[] channelIDs)
        {
            // Units come from UnitToolBox.UnitToString, in the same order as GetHeader for the
            // same IDs.
            StringBuilder sb = new StringBuilder(10000);
            foreach (Channel? ch in GetChannels(channelIDs))
            {
                if (ch != null)
                    sb.Append($"{UnitToolBox.UnitToString(ch.Unit)},");
            }
            return sb.ToString();
        }
        #endregion
        #region Clone
        /// <summary>
        /// Creates deep copy of this instance
        /// </summary>
        public object Clone()
        {
            // Rebuilding through AddChannel and AddPackage rechecks ID uniqueness. Because channel
            // clones copy only the definition, the new collection holds no raw data and no
            // computed values.
            ChannelCollection clone = new ChannelCollection();

            foreach (Channel channel in this._channels.Values)
            {
                clone.AddChannel((Channel)channel.Clone());
            }

            foreach (ChannelPackage package in this._channelPackages.Values)
            {
                clone.AddPackage((ChannelPackage)package.Clone());
            }

            return clone;
        }
        #endregion
        #endregion
    }
}
