using System;
using AlteFen.BinaryConverter;
using AlteFen.DataInterpretation;

namespace AlteFen.DataChannels
{
    /// <summary>
    /// ChannelNemuric is valid for scaling integer floating,double, short etc. values.
    /// For CalculationType ABDFloat the values are multiplied by the constant 0.001
    /// </summary>
    public class ChannelNumeric : Channel
    {
        #region properties

        DataType _type;
        public decimal MinValue { get; } = decimal.MinValue;
        public decimal MaxValue { get; } = decimal.MaxValue;
        public decimal Scale { get; } = 1;
        public uint ByteOffset { get; }
        public uint BitOffset { get; }
        public uint BitLength { get; }
        public Unit Unit { get; } = Unit.none;
        #endregion

        internal ChannelNumeric(string name, uint channelID, uint packageID, DataType type, string description, decimal min, decimal max, decimal scale, Unit unit, uint byteOffset, uint bitOffset, uint bitLength) : base(name, channelID, packageID, description, ChannelType.Numeric)
        {
            this.MinValue = min;
            this.MaxValue = max;
            this.Scale = scale;
            this.ByteOffset = byteOffset;
            this.BitOffset = bitOffset;
            this.BitLength = bitLength;
            Unit = unit;
            this._type = type;
        }

        #region internal Methods


        //Estimate the value from the raw data byte array
        protected override void calculateScaledValue()
        {
            //According to the Compuation Type value is calculated:
            //IEEE = byte order endianity from last to first
            //INTEGER = byte order endianity first to last
            if ((BitLength + BitOffset + (ByteOffset * 8)) > _internalRawData.Length * 8)
                throw new Exceptions.CalculationException("BitLength + BitOffset + ByteOffset * 8 > Länge RawData");

            switch (this._type)
            {
                case DataType.INT:
                case DataType.UINT:
                    calculateIntegerScaledValue();
                    break;

                case DataType.IEEEFloat:
                    calculateIEEEFloatScaledValue();
                    break;

                case DataType.ABDFloat:
                    calculateABDFloatScaledValue();
                    break;
                default:
                    // For any other data type nothing is calculated and the value stays
                    // decimal.MinValue.
                    break;
            }
        }

        private void calculateIntegerScaledValue()
        {
            ulong bitmask = generateBitmask(this.BitLength, this.BitOffset); //Generate Bitmask
            ulong rawValue = extractRawValue(this.BitLength, this.BitOffset, this.ByteOffset, bitmask);

            // now store the value in decimal val
            this._value = integerToDecimal(rawValue, this._type, this.BitLength, this.BitOffset, bitmask) * Scale;
        }

        private void calculateIEEEFloatScaledValue()
        {
            // BitConverter uses the machine byte order, which is little-endian on the usual .NET
            // Framework platforms, and Scale is not applied.
            _value = Convert.ToDecimal(BitConverter.ToSingle(_internalRawData, (int)ByteOffset));
        }

        private void calculateABDFloatScaledValue()
        {
            // ABDFloat is a 32-bit integer followed by a 32-bit float; both are scaled by 0.001
            // and added. Example: an integer of 1500 plus a float of 0.5 gives 1.5005.
            ulong bitmaskInteger = generateBitmask(32, 0);
            ulong rawValueInteger = extractRawValue(32, 0, ByteOffset, bitmaskInteger);
            // The type passed here is ABDFloat, not INT, so the integer part is never
            // sign-extended.
            decimal valueInteger = integerToDecimal(rawValueInteger, _type, 32, 0, bitmaskInteger) * (decimal)0.001;

            generateBitmask(32, 32);
            decimal valueFloat = Convert.ToDecimal(BitConverter.ToSingle(_internalRawData, (int)ByteOffset + 4)) * (decimal)0.001;

            _value = valueInteger + valueFloat;
        }


        protected override void setSpecializedValue()
        {
            ///No precomputed enumeration type enumeration/calculation/interpretation applicable
        }

        #endregion

        #region privat Methods
        //Returns bitmask value for extracting the value. e.g. from value 43 -> 101011b -> bitlength 4 -> bitoffset 1
        //-> 111110b
        ulong generateBitmask(uint bitLength, uint bitOffset)
        {
            // At most 64 bits fit in the ulong accumulator. Example: length 4 and offset 1 give
            // 0b11110.
            if (bitLength + bitOffset > 64) throw new Exceptions.CalculationException("Bitlength + BitOffset > 64");

            ulong bitmask = 0;

            if (bitLength < 64)
            {
                bitmask = (((ulong)1 << (int)bitLength) - 1);
            }
            else if (bitLength == 64)
            {
                bitmask = ulong.MaxValue;
            }
            else
            {
                throw new Exceptions.CalculationException("Bitlength > 64");
            }

            //BitOffset is right
            return bitmask << (int)bitOffset;
        }

        ulong extractRawValue(uint bitLength, uint bitOffset, uint byteOffset, ulong bitmask)
        {
            //yields the already shifted raw value for integer types
            //(bitLength+bitOffset)/8) = Number of Bytes in resulting package
            //(bitLength+bitOffset)%8) = Reminder +1 = another byte is required
            int noBytes = (int)(((bitLength + bitOffset) / 8) + ((((bitLength + bitOffset) % 8) <= 0 ? 0 : 1)));
            ulong rawValue = 0;

            for (int j = 0; j < noBytes; j++)
            {
                // Bytes are assembled little-endian, with the first byte as the least significant.
                rawValue += ((ulong)_internalRawData[byteOffset + j]) << (j * 8);
            }

            // mask out all bits that don't belong to this value and shift them down the correct position
            return (rawValue & bitmask) >> ((int)bitOffset);
        }

        decimal integerToDecimal(ulong rawValue, DataType type, uint bitLength, uint bitOffset, ulong bitmask)
        {
            // now store the value in decimal val
            decimal val;
            // sign extend if the highest valued bit is set to 1.
            if (type == DataType.INT && (rawValue >= ((ulong)1 << (int)(bitLength) - 1)))
            {
                val = Convert.ToDecimal((long)rawValue | (~(long)(bitmask >> (int)bitOffset)));
            }
            else
            {
                val = Convert.ToDecimal(rawValue);
            }
            return val;
        }
        #endregion

        #region public Methods
        public override object Clone()
        {
            return new ChannelNumeric(Name, ChannelID, PackageID, _type, Description, MinValue, MaxValue, Scale, Unit, ByteOffset, BitOffset, BitLength);
        }
        #endregion
    }
}
