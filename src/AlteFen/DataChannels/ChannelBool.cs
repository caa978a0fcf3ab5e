using System;
using System.Runtime.ExceptionServices;
using AlteFen.DataInterpretation;

namespace AlteFen.DataChannels
{
    /// <summary>
    /// Channel holding a single bit of the raw data as Boolean value.
    /// </summary>
    public class ChannelBool : Channel
    {
        #region properties

        public bool ValueBool
        {
            // Unlike Value, this getter lets calculation exceptions propagate.
            get { if (_value == decimal.MinValue) calculateScaledValue();  return _valueBool; }
        }
        bool _valueBool;

        public uint ByteOffset { get; }
        public uint BitOffset { get; }

        #endregion
        #region constructor

        internal ChannelBool(string name, uint channelID, uint packageID, string description, uint byteOffset, uint bitOffset) : base(name, channelID, packageID, description, ChannelType.Bool)
        {
            ByteOffset = byteOffset;
            BitOffset = bitOffset;
        }
        #endregion

        #region internal methods


        protected override void calculateScaledValue()
        {
            //Shift the byte at ByteOffset by BitOffset and check the lowest bit
            //Save and return Boolean val == 1 (true) or 0 (false)
            _valueBool = ((_internalRawData[ByteOffset] >> (byte)BitOffset) & 1) == 1;
            _value = Convert.ToInt32(_valueBool);
        }

        protected override void setSpecializedValue()
        {
            _valueBool = Convert.ToBoolean(_value);
        }
        void setValue()
        {
            this._value = Convert.ToDecimal(ValueBool);
        }
        #endregion
        #region public methods
        public override object Clone()
        {
            // The clone copies only the layout; it carries no raw data and no cached value.
            return new ChannelBool(Name, ChannelID, PackageID, Description, ByteOffset, BitOffset);
        }

        #endregion


    }
}
