using System;

namespace SelreBex.DataInterpretation.ADMA
{
	/// <summary>
	/// Class to manage all <see cref="ADMADataSample"/>s and sort them according to the <see cref="ADMADataSample.FormatID"/> and <see cref="ADMADataSample.FormatVersionUsed"/>.
	/// </summary>
	public class ADMADataSampleCollection : DataSampleCollection<ADMADataSample>
	{
		/// <summary>
		/// Targeted FormatId of the DataSampleCollection
		/// </summary>
		public FormatID FormatID { get; private set; }
		/// <summary>
		/// Targeted FormatVersion of the <see cref="ADMADataSampleCollection"/>.
		/// </summary>
		public Version FormatVersion { get; private set; }
		/// <summary>
		/// Targeted serial number of the <see cref="ADMADataSampleCollection"/>.
		/// </summary>
		public uint TargetSN { get; private set; }

		/// <summary>
		/// Public factory to create a <see cref="ADMADataSampleCollection"/> only targeted 
		/// to the requested FormatID and -Version.
		/// </summary>
		/// <param name="formatID">Requested FormatID</param>
		/// <param name="formatVersion">Requested FormatVersion</param>
		public ADMADataSampleCollection(FormatID formatID, Version formatVersion)
		{
			// A collection built here has TargetSN 0.
			this.FormatID = formatID;
			this.FormatVersion = formatVersion;
		}
		/// <summary>
		/// Public factory to create a <see cref="ADMADataSampleCollection"/> only targeted 
		/// to the defined serial number and to the requested FormatID and -Version.
		/// </summary>
		/// <param name="formatID">DataSample is only added to the collection if
		/// new <see cref="ADMADataSample"/> has the defined FormatID</param>
		/// <param name="formatVersion">DataSample is only added to the collection if
		/// new <see cref="ADMADataSample"/> has the defined FormatVersion</param>
		/// <param name="targetSN">Targeted serial number of the collection</param>
		public ADMADataSampleCollection(FormatID formatID, Version formatVersion, uint targetSN) :
			this(formatID, formatVersion)
		{
			this.TargetSN = targetSN;
		}

		#region Internal Methods
		/// <summary>
		/// A sample is kept only when both FormatID and FormatVersionUsed match exactly. Any other
		/// sample is dropped without notice. The serial number is not compared.
		/// </summary>
		internal override void AddDataSample(ADMADataSample sample)
		{
			if (sample.FormatID == this.FormatID &&
			   sample.FormatVersionUsed == FormatVersion)
			{
				_dataSamples.Add(sample);
			}
		}
		#endregion
	}
}
