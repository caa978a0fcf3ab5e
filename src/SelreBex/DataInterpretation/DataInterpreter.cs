using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Abstract base class that creates data samples depending on the type of DataInterpreter et vice versa
    /// </summary>
    public abstract class DataInterpreter<T> where T : DataSample
    {
        /// <summary>
        /// Raw bytes buffered by subclasses between calls; reset to null by ClearDataBuffer.
        /// </summary>
        protected Byte[]? _rawDataBytes;
        /// <summary>
        /// FIFO of decoded samples; the oldest sample is returned first.
        /// </summary>
        protected Queue<T> _sampleQueue = new Queue<T>();
        /// <summary>
        /// Stream offsets and timestamps of decoded samples; cleared together with the queue so
        /// both stay consistent.
        /// </summary>
        protected List<TimeStampRange> _timeStampCollection = new List<TimeStampRange>();


        /// <summary>
        /// Creates a data sample form a binary stream
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        public abstract T CreateDataSample(Stream rawData);

        /// <summary>
        /// Creates a data sample from a instance of ReceivedData
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal abstract T CreateDataSample(ReceivedData data);

        /// <summary>
        /// Creates a data sample form a byte array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public abstract T CreateDataSample(Byte[] data);

        /// <summary>
        /// Creates a data sample from a string received via a data connection
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal abstract T CreateDataSample(string data);

        /// <summary>
        /// Creates a multidatasample from instance of ReceivedData 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal abstract void CreateMultiDataSample(ReceivedData data);
        
        /// <summary>
        /// Creates multidatasamples from byte array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal abstract void CreateMultiDataSample(Byte[] data);

        /// <summary>
        /// Creates a multi data sample from a string received via a data connection 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal abstract void CreateMultiDataSample(string data);

        /// <summary>
        /// Number of data samples available in the queue
        /// </summary>
        public int CountAvailableDataSample { get { return this._sampleQueue.Count; } }

        /// <summary>
        /// Dequeues a available data sample
        /// </summary>
        /// <returns></returns>
        internal T DequeDataSample()
        {
            // An empty queue returns default(T), which is null for a reference type, instead of
            // throwing as Queue.Dequeue would.
            if(this.CountAvailableDataSample == 0)
            {
                return default(T);
            }
            else
            {
                return this._sampleQueue.Dequeue();
            }
        }
        
        /// <summary>
        /// clears data sample queue and raw data buffer
        /// </summary>
        internal void ClearDataBuffer()
        {
            // Also drops raw bytes of a partly received sample, so the next data starts a new
            // sample.
            this._rawDataBytes = null;
            this._sampleQueue.Clear();
            this._timeStampCollection.Clear();
        }
        protected DataInterpreter() { }
        
    }
}
