using System;
using System.Collections.Generic;
using System.IO;

using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.ADMA;

namespace SelreBex.DataIO.FileIO.ADMA
{
    public class ADMABlockFileReader : IDisposable
    {
        private ADMAFileReader _admaFileReader;
        private bool disposedValue;
        public double Progress
        {
            get
            {
                if(_admaFileReader != null)
                {
                    return _admaFileReader.Progress;
                }

                return 0;
            }  
        }

        public PositionState PositionState
        {
            get
            {
                if (_admaFileReader != null)
                {
                    return _admaFileReader.PositionState;
                }

                // Without an inner reader this reports EOF, so GetNextBlock then returns an empty
                // array.
                return PositionState.EOF;
            }
        }

        string _path = string.Empty;
        /// <summary>
        ///  Erstelle Reader
        /// </summary>
        /// <param name="path"></param>
        public ADMABlockFileReader(string path)
        {
            _path = path;
            _admaFileReader = new ADMAFileReader(_path);
        }

        /// <summary>
        /// Setze Reader auf Dateianfang zurück
        /// </summary>
        public void ResetBlockFileReader()
        {
            CloseFile();
            _admaFileReader = new ADMAFileReader(_path);
        }

        /// <summary>
        /// Hol die nächste portion von Daten, gruppiert nach Format
        /// </summary>
        /// <param name="maxCount">Maximale Anzahl Datensätze</param>
        /// <returns></returns>
        public ADMADataSampleCollection[] GetNextBlock(int maxCount = 100)
        {
            List<ADMADataSampleCollection> retValue = new List<ADMADataSampleCollection>();
            // A reader already at EOF gives an empty array without reading.
            if (this.PositionState == PositionState.EOF) { return retValue.ToArray(); }
            for (int i = 0; i < maxCount; i++)
            {
                if (_admaFileReader.PositionState == PositionState.EOF) { break; }

                ADMADataSample dataSample = _admaFileReader.GetSample(Direction.Forward);
                if (dataSample == null) 
                {
                    if (this.PositionState == PositionState.EOF) { break; }
                    // A null sample, for example from a skipped byte, does not count toward
                    // maxCount: i is stepped back and the loop retries. Only EOF ends the block
                    // early, so 100 requested samples with 3 skipped bytes still yields up to 100
                    // samples.
                    i--;
                    continue; }


                ADMADataSampleCollection sampleCollection = retValue.Find(c => {
                    if(c.FormatID == FormatID.AddOnDelta && c.FormatVersion == new Version("7.1.0.0"))
                    {
                        if (c.FormatID != dataSample.FormatID || c.FormatVersion != dataSample.FormatVersionUsed)
                        {
                            return false;
                        }

                        if (!dataSample.Contains(6025))
                        {
                            return false;
                        }

                        if ((uint)dataSample.GetChannel(6025).Value != c.TargetSN)
                        {
                            return false;
                        }

                        return true;
                    }

                    return c.FormatID == dataSample.FormatID && c.FormatVersion == dataSample.FormatVersionUsed; 
                });
                if (sampleCollection == null)
                {
                    ADMADataSampleCollection collection = null;
                    if(dataSample.FormatID == FormatID.AddOnDelta && dataSample.FormatVersionUsed == new Version("7.1.0.0"))
                    {
                        if (dataSample.Contains(6025))
                        {
                            uint targetSN = (uint)dataSample.GetChannel(6025).Value;

                            collection = new ADMADataSampleCollection(dataSample.FormatID, dataSample.FormatVersionUsed, targetSN); 
                        }
                    }
                    else
                    {
                        collection = new ADMADataSampleCollection(dataSample.FormatID, dataSample.FormatVersionUsed);
                    }

                    if(collection != null)
                    {
                        collection.AddDataSample(dataSample);
                        retValue.Add(collection);
                    }
                }
                else
                {
                    sampleCollection.AddDataSample(dataSample);
                }
            }

            return retValue.ToArray();
        }

        /// <summary>
        /// Close File
        /// </summary>
        public void CloseFile()
        {
            _admaFileReader.CloseFile();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The inner reader is closed first and then disposed; FileReader.Dispose
                    // closes it again, which only clears the file info and leaves the reader state
                    // empty.
                    CloseFile();
                    _admaFileReader.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

    }
}
