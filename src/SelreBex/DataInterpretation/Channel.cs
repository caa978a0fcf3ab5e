using System;
using System.Linq;
namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Base for all decoded channels. decimal.MinValue in _value marks "not yet calculated";
    /// subclasses fill _value from the raw bytes handed over by SetRawData.
    /// </summary>
    public abstract class Channel : ICloneable
    {
        #region Properties
        // source of the scaled channel value
        internal MeasurementValueSource ValueSource { get; private set; }

        // true if the scaled channel value has already been set
        public bool IsValueSet { get; protected set; }

        // true if the channel value is protected against changes
        public bool IsValueLocked { get; protected set; }

        // data type according to the DBC definition
        public ChannelType ChannelType { get; }

        // name according to the DBC definition
        public string Name { get; set; }

        // ID (unique) according to the DBC definition
        public uint ChannelID { get; }

        // package ID according to DBC definition
        public uint PackageID { get; }

        // numeric accuracy - number of decimal places according to DBC definition
        public uint DecimalPlaces { get; }

        // numeric accuracy - number of pre-decimal places according to DBC definition
        public uint PreDecimalPlaces { get; }

        // description according to DBC definition
        public string Description { get; }


        public Unit Unit { get; }
        /// <summary>
        /// Sentinel meaning "no value yet". A decoded or externally set value equal to
        /// decimal.MinValue is indistinguishable from unset and triggers recalculation on every
        /// read.
        /// </summary>
        protected decimal _value = decimal.MinValue;

        /// <summary>
        /// Scaled channel value
        /// </summary>
        public decimal Value
        {
            get
            {
                if (!this.IsValueSet)
                {
                    switch (ValueSource)
                    {
                        case MeasurementValueSource.Unknown:
                        case MeasurementValueSource.RawDataByte:
                            break;

                        case MeasurementValueSource.ExternalSet:
                            break;
                    }
                }

                // Lazy calculation: the value is decoded on first read and cached, so a later
                // SetRawData does not change Value unless _value is reset to the sentinel.
                if (this._value == decimal.MinValue)
                {
                    // Decode failures (missing raw data, offsets beyond the buffer) are swallowed,
                    // so Value then returns decimal.MinValue instead of throwing.
                    try
                    {
                        calculateScaledValue();
                    }
                    catch
                    {

                    }
                }

                return this._value;
            }
        }
        #endregion
        #region Constructor
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Usage", "CA2214:Do not call overridable methods in constructors", Justification = "<Pending>" )]
        //constructor
        private protected Channel( string name,
                        uint channelID,
                        uint packageID,
                        uint decimalPlaces,
                        uint preDecimalPlaces,
                        string description,
                        Unit unit,
                        ChannelType channelType
                        )
        {
            this.Name = name;
            this.ChannelID = channelID;
            this.PackageID = packageID;
            this.ChannelType = channelType;
            this.DecimalPlaces = decimalPlaces;
            this.PreDecimalPlaces = preDecimalPlaces;
            this.Description = description;
            this.Unit = unit;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Haengt nicht bewusst von der Channel Art (Unsigned, Double, Bit, ...) ab.
        /// Nur das spezielle Kanal berechnet daruas den unsignierten Wert.
        /// </summary>

        protected  byte[] _internalRawData;

         /// <summary>
         /// calculate the scaled value from the raw data byte[]
         /// </summary>
        protected abstract void  calculateScaledValue();
        protected abstract void setSpecializedValue();
        /// <summary>
        /// Creates a deep copy of channel and all depending data structures
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();

        

        #region Internal Getter/Setter
        /// <summary>
        /// Stores the reference only; all channels of a collection share the same array, so
        /// changing its contents affects every channel.
        /// </summary>
        internal void SetRawData( byte[] data )
        {
            _internalRawData = data;
        }

        /// <summary>
        /// set value from another object (e.g. CSV file)
        /// value needs to be set only once, afterwards its locked (for sequential values in a CSV file)
        /// </summary>
        internal void SetValue(decimal value)
        {
                // First value wins; later calls are ignored so sequential CSV values cannot
                // overwrite an already set value.
                if (IsValueSet)
                {
                    return;
                }
                             
                this._value = value;
                this.IsValueSet = true;
            
        }
        #endregion
        #endregion
    }
}
