using System;
using System.Runtime.ExceptionServices;
using AlteFen.DataInterpretation;

namespace AlteFen.DataChannels
{
    /// <summary>
    /// Could be Integer, Unsigend Integer, 
    /// </summary>
    public abstract class Channel : ICloneable
    {
        #region properties

        public ChannelType ChannelType { get; }
        /// <summary>
        /// Additional XML Measurement Description, which uniquely identifies a channel.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Unique identifier of the channel.
        /// </summary>
        public uint ChannelID { get; }

        /// <summary>
        /// Summarized channels in one package, potential message. By knowing the PackageId, data distribution is efficient.
        /// </summary>
        public uint PackageID { get; }

        /// <summary>
        /// More detailed description of the channels
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Value calculated from the raw data.
        /// Value
        /// </summary>
        public decimal Value
        {
            // decimal.MinValue marks a value not yet calculated, so a calculation that really
            // yields MinValue is repeated on every read.
            get
            {
                //verify calculation processed, ther is ususally only one.
                if (_value != decimal.MinValue) return _value;
                try
                {
                    // Calculation errors, such as offsets beyond the raw data, are swallowed; the
                    // getter then returns decimal.MinValue as the sign of "no value".
                    calculateScaledValue();
                }
                catch { }

                return _value;
            }
        }
        protected decimal _value = decimal.MinValue;

        #endregion

        #region constructor

        internal Channel(string name, uint channelID, uint packageID, string description, ChannelType channelType)
        {
            Name = name;
            ChannelID = channelID;
            PackageID = packageID;
            ChannelType = channelType;
            Description = description;
        }
        #endregion

        /// <summary>
        /// The array is shared by reference between all channels of a collection, and the cached
        /// value is not reset, so a value read earlier stays in place.
        /// </summary>
        internal void SetRawData(byte[] data)
        {
            _internalRawData = data;
        }


        #region internal methods
        protected abstract void calculateScaledValue();
        protected abstract void setSpecializedValue();

        protected byte[] _internalRawData;
        #endregion
        #region public methods
        public abstract object Clone();

        #endregion


    }
}
