using System;

namespace SelreBex.DataInterpretation.ADMA
{
	/// <summary>
	/// Data sample of a received ADMA message with its format meta data.
	/// </summary>
	public class ADMADataSample : DataSample
	{
		/// <summary>
		/// Header of the current data sample
		/// </summary>
		public Header.ADMAHeader ADMAHeader { get; internal set; }

		/// <summary>
		/// Selrebex unique MessageTypeID of the the ADMA protocol.
		/// </summary>
		public MessageTypeID SelreBexID { get; }

		/// <summary>
		/// FormatID of this Data sample
		/// </summary>
		public FormatID FormatID { get; }
		/// <summary>
		/// Format name as a string of the FormatID
		/// </summary>
		public string FormatName { get; }
		/// <summary>
		/// Serialnumber of this Data Sample
		/// </summary>
		public uint SerialNumber { get; internal set; } = 0;
		/// <summary>
		/// Alias of the serial number stored in this sample
		/// </summary>
		public string Alias { get; internal set; }

		/// <summary>
		/// Expected format version set in the requested Configuration.
		/// Is checked during header parsing and corrected if needed.
		/// </summary>
		public Version FormatVersionExpected { get; internal set; }
		/// <summary>
		/// Actual/Received FormatVersion of the <see cref="ADMADataSample"/>
		/// </summary>
		public Version FormatVersionUsed { get; }

		/// <summary>
		/// Header size in byte needed by adma to create this <see cref="ADMADataSample"/>
		/// <para/>
		/// <see cref="HeaderSizeInByte"/> + <see cref="DataSizeInByte"/> by default the <see cref="PackageSizeInByte"/> 
		/// used by ADMA stands also for <see cref="ADMADataSample"/>
		/// </summary>
		public uint HeaderSizeInByte { get; internal set; }
		/// <summary>
		/// Size to store the <see cref="ADMADataSample"/> in byte
		/// </summary>
		public uint DataSizeInByte { get; internal set; }


		#region internal Constructors
		/// <summary>
		/// Main constructor to create a ADMADataSample
		/// </summary>
		/// <param name="metaData">Included format meta data of the <see cref="ADMADataSample"/>.</param>
		/// <param name="measurementData">Received Measurement data collection</param>
		internal ADMADataSample(MessageFormatHeaderDefinition metaData, ChannelCollection measurementData) : base(measurementData)
		{
			// These values are copied from the format meta data, so a sample keeps its own copy
			// even if the definition object is reused later.
			this.SelreBexID = metaData.SelreBexID;
			this.FormatID = metaData.FormatID;
			// The name comes from the FormatID enum text, not from metaData.FormatName.
			FormatName = $"{metaData.FormatID}";
			this.FormatVersionUsed = metaData.FormatVersion;

			this.HeaderSizeInByte = metaData.HeaderSizeInByte;
			this.DataSizeInByte = metaData.DataSizeInByte;
		}
		#endregion

		/// <summary>
		/// Deep copy of the <see cref="ADMADataSample"/>.
		/// </summary>
		/// <returns>Cloned data sample.</returns>
		public override DataSample DeepClone()
		{
			// The channel collection is cloned so the copy and the source never share channel
			// objects.
			var clonedChannelCollection = (ChannelCollection)_measurementData.Clone();
			// The format values, serial number, alias, expected version, package size and header
			// are carried into the copy. The sample time keeps its default.
			var newDataSample = new ADMADataSample(
				new MessageFormatHeaderDefinition()
				{
					SelreBexID = SelreBexID,
					FormatID = this.FormatID,
					FormatName = FormatName,
					FormatVersion = this.FormatVersionUsed,
					HeaderSizeInByte = this.HeaderSizeInByte,
					DataSizeInByte = this.DataSizeInByte
				}, clonedChannelCollection);
			newDataSample.SerialNumber = SerialNumber;
			newDataSample.Alias = Alias;
			newDataSample.FormatVersionExpected = FormatVersionExpected;
			newDataSample.PackageSizeInByte = PackageSizeInByte;
			// A sample without a header (delta, target) clones with a null ADMAHeader.
			newDataSample.ADMAHeader = ADMAHeader?.DeepClone();

			if (RawData != null)
			{
				// This stores a private copy of the bytes but does not pass them on to the channel
				// collection, unlike SetRawData.
				newDataSample.SetRawDataCloned(RawData);
			}

			return newDataSample;
		}
	}
}
