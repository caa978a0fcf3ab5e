using System;

namespace SelreBex.DataInterpretation
{
    // this class has been added to offer a compact way of indexing the input data stream of selreBex made data. With this information
    // attached to a data sample presentes the user with data stream file offset of respective data samples.
    public class TimeStampRange
    {
        /// <summary>
        /// Beginning file/data steam offset correpsonding data sample
        /// </summary>
        public int IndexBegin { get; set; }

        /// <summary>
        /// Ending file/data stream offset corresponding to data sample
        /// </summary>
        public int IndexEnd { get; set; } //inclusive offset, i.e. also contained in range

        /// <summary>
        /// True if data stream offsets are negative, false if not.
        /// </summary>
        public bool IsIndexNegative { get { return this.IndexEnd < 0 ; } }

        /// <summary>
        /// Timestamp of data sample in file/data stream
        /// </summary>
        public DateTime TimeStamp { get; internal set; }
        #region Constructor
        //constructor
        public TimeStampRange(int indexBegin, int indexEnd, DateTime timeStamp)
        {
            this.IndexBegin = indexBegin;
            this.IndexEnd = indexEnd;
            this.TimeStamp = timeStamp;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Shifts both ends by the same amount, e.g. after leading bytes are removed from the
        /// buffer. Example: 100..119 minus 100 gives 0..19. Ranges from before the removed bytes
        /// end negative, which IsIndexNegative detects.
        /// </summary>
        public void SubOffset(int offset)
        {
            this.IndexBegin -= offset;
            this.IndexEnd -= offset;
        }
        #endregion
    }
}
