using SelreBex.DataInterpretation.GNSS.Header;
using System;

namespace SelreBex.DataInterpretation.GNSS
{
	/// <summary>
	/// Data sample of a received GNSS binary message with its <see cref="GNSSBINHeader"/>.
	/// </summary>
	public class GNSSDataSample : DataSample
    {
        /// <summary>
        /// Header of the current data sample
        /// </summary>
        public GNSSBINHeader GNSSHeader { get; internal set; }

        #region internal Constructors
        /// <summary>
        /// No channel collection exists for GNSS, so the base receives null.
        /// </summary>
        internal GNSSDataSample(GNSSBINHeader header) : base(null) 
        {
            this.GNSSHeader = header;
		}
        #endregion

        /// <summary>
        /// Not implemented for GNSS data samples.
        /// </summary>
        /// <returns></returns>
		public override DataSample DeepClone()
		{
			// DeepClone cannot be used on GNSS samples.
			throw new NotImplementedException();
		}
	}
}
