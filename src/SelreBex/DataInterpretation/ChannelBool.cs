/*
 * Exposes one bit of the shared raw data buffer as a boolean channel, and mirrors it into the base
 * decimal value as 0 or 1. The bit is read lazily. calculateScaledValue takes the byte at
 * ByteOffset, shifts it right by BitOffset and tests the lowest bit. It stores both the bool and
 * its decimal form. The base class uses decimal.MinValue in _value to mean "not yet computed", so
 * SetRawData must supply a buffer before ValueBool or Value is first read.
 */
using System;
namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Data of type bit; (Output: boolean)
    /// </summary>
    public class ChannelBool : Channel
    {
        private bool _valueBool;

        /// <summary>
        /// Scaled value of variable in booleon
        /// </summary>
        public bool ValueBool
        {
            get
            {
                // This getter has no try/catch, unlike the base Value getter, so a missing buffer
                // or an out-of-range ByteOffset raises an exception to the caller. Once _value
                // holds anything other than the sentinel, the cached _valueBool is returned.
                if (this._value == decimal.MinValue)
                {
                    calculateScaledValue();
                }

                return this._valueBool;
            }
        }

        /// <summary>
        /// Byte offset of separated bit
        /// </summary>
        public uint ByteOffset { get; }

        /// <summary>
        /// Bit offset of separated bit
        /// </summary>
        public uint BitOffset { get; }

        #region Constructor
        //constructor, started by ChannelCollectionFactory.CreateChannelCollectionfromXML(XmlNode dataSpecification)     
        internal ChannelBool( string name,
                      uint channelID,
                      uint packageID,
                      uint decimalPlaces,
                      uint preDecimalPlaces,
                      string description,                      
                      uint byteOffset,
                      uint bitOffset
                      ) : base( name, channelID, packageID, decimalPlaces, preDecimalPlaces, description, Unit.Bit, ChannelType.Bool )
        {

            this.ByteOffset = byteOffset;
            this.BitOffset = bitOffset;
        }
        #endregion

        #region Methods
        protected override void calculateScaledValue()
        {
            // Example: with byte 0xA4 (1010 0100) and BitOffset 2, 0xA4 >> 2 = 0x29 and 0x29 & 1 =
            // 1, so the result is true.
            this._valueBool = ((this._internalRawData[this.ByteOffset] >> (int)(this.BitOffset)) & 1) == 1;
            // The bool becomes 1 or 0. This also replaces the sentinel, so later reads skip
            // recalculation.
            this._value = Convert.ToDecimal( this._valueBool );
        }

        protected override void setSpecializedValue()
        {
            // Any nonzero decimal becomes true and zero becomes false.
            this._valueBool = Convert.ToBoolean( this._value );
        }

        private void setValue()
        {
            this._value = Convert.ToDecimal( this.ValueBool );
        }

        #region Clone
        /// <summary>
        /// Creates deep copy of this instance
        /// </summary>
        public override object Clone()
        {
            // Only the definition is copied. The raw data buffer and any computed value are not
            // carried over, so the clone starts uncomputed.
            return new ChannelBool(
                this.Name.Clone() as String,
                this.ChannelID,
                this.PackageID,
                this.DecimalPlaces,
                this.PreDecimalPlaces,
                this.Description.Clone() as String,
                this.ByteOffset,
                this.BitOffset
            );
        }
        #endregion

        #endregion
    }
}
