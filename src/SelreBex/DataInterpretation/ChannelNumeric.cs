using System;
using System.Linq;
namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Numeric data type of various kind
    /// </summary>
    public class ChannelNumeric : Channel
    {
        private DataType _type;

        #region Numeric Channel Properties
        /// <summary>
        /// Byte offset of numeric data type
        /// </summary>
        public uint ByteOffset { get; }

        /// <summary>
        /// Bit offset of numeric data type
        /// </summary>
        public uint BitOffset { get; }

        /// <summary>
        /// Byte length of numeric data type
        /// </summary>
        public uint BitLength { get; }

        /// <summary>
        /// Minimum value according to DBC definition
        /// </summary>
        public decimal MinValue { get; } = decimal.MinValue;

        /// <summary>
        /// Maximum value according to DBC definition
        /// </summary>
        public decimal MaxValue { get; } = decimal.MaxValue;

        /// <summary>
        /// Scale value according to DBC definition
        /// </summary>
        public decimal Scale { get; } = 1;
        #endregion

        #region Constructor
        //constructor, started by ChannelCollectionFactory.CreateChannelCollectionfromXML(XmlNode dataSpecification)
        internal ChannelNumeric(string name,
                        uint channelID,
                        uint packageID,
                        DataType type,
                        uint decimalPlaces,
                        uint preDecimalPlaces,
                        string description,
                        decimal min,
                        decimal max,
                        decimal scale,
                        Unit unit,
                        uint byteOffset,
                        uint bitOffset,
                        uint bitLength
                        ) : base( name, channelID, packageID, decimalPlaces, preDecimalPlaces, description, unit, ChannelType.Numeric )
        {
            this.MinValue = min;
            this.MaxValue = max;
            this.Scale = scale;
            this.ByteOffset = byteOffset;
            this.BitOffset = bitOffset;
            this.BitLength = bitLength;
            this._type = type;
        }
        #endregion

        #region Methods

        #region Calculations
        /// <summary>
        /// Bounds check in bits. Example: ByteOffset 2, BitOffset 3 and BitLength 12 need 16+3+12 =
        /// 31 bits, so at least 4 raw bytes. Float and double read from ByteOffset with their own
        /// width and ignore this bit count.
        /// </summary>
        protected override void calculateScaledValue()
        {
            //Checken ob die Angeforderten Nummern im Rahmen der in _internalRawData hinterlegten Nummern liegen
            if ((this.BitLength + this.BitOffset + this.ByteOffset * 8) > ((this._internalRawData.Length) * 8))
                    throw new CalculationException("BitLength + BitOffset + ByteOffset * 8 > Länge RawData");
            
             switch (_type) {
                case DataType.INT:
                case DataType.UINT:
                    this.calculateIntegerScaledValue();
                    break;
                case DataType.IEEEFloat:
                    this.calculateIEEEFloatScaledValue();
                    break;
                case DataType.DOUBLE:
                    this.calculateDOUBLEScaledValue();
                    break;
                case DataType.GSFloat:
                    this.calculateGSFloatScaledValue();
                    break;
                default:
                    break;
            }
        }
        private void calculateIntegerScaledValue()
        {
            // step 1. generate bitmask
            ulong bitmask = generateBitmask(this.BitLength, this.BitOffset);

            // step 2. applying bitmask on raw data
            ulong rawValue = extractRawValue(this.BitLength, this.BitOffset, this.ByteOffset, bitmask);

            // step 3. value conversion (two’s complement, if necessary) und scaling
            this._value = integerToDecimal(rawValue, this._type, this.BitLength, this.BitOffset, bitmask) * this.Scale;

        }

        private void calculateDOUBLEScaledValue()
        {
            // Reads 8 bytes little-endian on common platforms. Convert.ToDecimal throws for NaN,
            // infinity or values outside the decimal range, and Value swallows that.
            this._value = Convert.ToDecimal(BitConverter.ToDouble(this._internalRawData, (int)this.ByteOffset));
        }

        private void calculateIEEEFloatScaledValue()
        {
            this._value = Convert.ToDecimal(BitConverter.ToSingle(this._internalRawData, (int)this.ByteOffset));
        }

        /// <summary>
        /// Fixed 8-byte layout: a 32-bit signed integer followed by a 32-bit float, both divided by
        /// 1000. Example: int 1500 and float 250.0 give 1.5 + 0.25 = 1.75.
        /// </summary>
        private void calculateGSFloatScaledValue()
        {
            // step 1. generate bitmask
            ulong bitmask = generateBitmask(32, 0);

            // step 2. applying bitmask on raw data
            ulong rawValue = extractRawValue(32, 0, this.ByteOffset, bitmask);

            // step 3. value conversion (two’s complement, if necessary) und scaling
            decimal part1 = integerToDecimal(rawValue, this._type, 32, 0, bitmask) * (1.0m / 1000.0m);
            // The float half is read at ByteOffset + 4, so the 8 bytes must be inside the raw
            // data; the general bounds check only covers BitLength bits.
            decimal part2 = Convert.ToDecimal(BitConverter.ToSingle(this._internalRawData,(int)this.ByteOffset + 4)) * (1.0m / 1000.0m);
            this._value = part1 + part2;
        }

        protected override void setSpecializedValue()
        {
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Generate bitmask
        /// </summary>
        /// <param name="bitLength"></param>
        /// <param name="bitOffset"></param>
        /// <returns></returns>
        /// <exception cref="CalculationException">
        ///  Bitlength + BitOffset > 64</exception>
        private ulong generateBitmask(uint bitLength, uint bitOffset)
        {
            // The window must fit in a ulong; longer fields cannot be decoded.
            if ((bitLength + bitOffset) > 64)
            {
                throw new CalculationException("Bitlength + BitOffset > 64");
            }

            ulong bitmask = 0;
            // Shifting a ulong by 64 would wrap to a shift by 0, so 64 bits is handled separately.
            // Example: bitLength 5 and bitOffset 3 give 0b11111000.
            if(bitLength < 64)
            {
                bitmask = ((UInt64)1 << (int)bitLength) - 1;
            }
            else if(bitLength == 64)
            {
                bitmask = UInt64.MaxValue;
            }
            else
            {
                throw new CalculationException("Bitlength > 64");
            }
            return bitmask << (int)bitOffset;
        }

        /// <summary>
        /// Extract raw value from the byte array _internalRawData
        /// </summary>
        /// <param name="bitLength"></param>
        /// <param name="bitOffset"></param>
        /// <param name="byteOffset"></param>
        /// <param name="bitmask"></param>
        /// <returns></returns>
        private ulong extractRawValue(uint bitLength, uint bitOffset, uint byteOffset, ulong bitmask)
        {
            // Number of bytes spanned, rounded up. Example: 3+12 = 15 bits needs 2 bytes.
            int bitLengthTotal = (int)((bitLength + bitOffset) / 8) + (((bitLength + bitOffset) % 8) != 0 ? 1 : 0);
            ulong rawValue = 0;

            for (int i = 0; i < bitLengthTotal; i++)
            {
                // Bytes are assembled little-endian: byte i goes to bits 8*i upward.
                rawValue += (((UInt64)this._internalRawData[byteOffset + i])) << i * 8;
            }

            // Masks the field, then shifts it down so bit 0 of the result is the field's lowest
            // bit.
            return (rawValue & bitmask) >> ((int)bitOffset);
        }

        /// <summary>
        /// Convert integer (e.g. INT8,...) into decimal values
        /// </summary>
        /// <param name="rawValue"></param>
        /// <param name="type"></param>
        /// <param name="bitLength"></param>
        /// <param name="bitOffset"></param>
        /// <param name="bitmask"></param>
        /// <returns></returns>
        private decimal integerToDecimal(ulong rawValue, DataType type, uint bitLength, uint bitOffset, ulong bitmask)
        {
            decimal val;
            // A field is negative when its top bit is set. Example: 12-bit raw 0xFFF is at least
            // 0x800, so it is read as -1. For a 64-bit field the shift 1L << 63 already yields the
            // top bit.
            if (
                (type == DataType.INT || type == DataType.GSFloat) && // two's complement only for DataType.INT or DataType.GSFloat
                (rawValue >= (UInt64)(1L << ((int)bitLength - 1))) // two's complement only when the sing bit is set
            )
            {
                //https://stackoverflow.com/questions/37112115/how-can-you-use-bitwise-not-on-a-ulong-in-c-sharp
                val = Convert.ToDecimal(((Int64)rawValue) | (~((Int64)(bitmask >> ((int)bitOffset))))); // convert raw value into two’s complement
            }
            else // positive
            {
                val = Convert.ToDecimal(rawValue);
            }

            return val;
        }
        #endregion
        #region Clone
        /// <summary>
        /// Creates deep copy of this instance
        /// </summary>
        public override object Clone()
        {
            return new ChannelNumeric(
                this.Name.Clone() as String,
                this.ChannelID,
                this.PackageID,
                this._type,
                this.DecimalPlaces,
                this.PreDecimalPlaces,
                this.Description.Clone() as String,
                this.MinValue,
                this.MaxValue,
                this.Scale,
                this.Unit,
                this.ByteOffset,
                this.BitOffset,
                this.BitLength
            );
        }
        #endregion

        #endregion
    }
}
