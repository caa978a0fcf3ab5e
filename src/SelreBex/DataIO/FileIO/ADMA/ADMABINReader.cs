/*
 * Reads ADMA samples from a binary file through a FileStream and builds an index of sample byte
 * offsets as forward reading finds them. A forward read past the last indexed sample parses new
 * bytes and appends an offset. A forward read inside the known range seeks straight to the stored
 * offset. Backward reads and reads by index can only reach samples already indexed, so SampleCount
 * grows while the file is read. InitReader must be called before any read, and DeinitReader nulls
 * the stream, which turns FileState to Closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.ADMA;

namespace SelreBex.DataIO.FileIO.ADMA
{
    /// <summary>
    /// Reader für Binaryformat
    /// </summary>
    internal class ADMABINReader : IADMASpecificReader
    {
        /// <summary>
        /// FileStream
        /// </summary>
        private FileStream _dataStream;
        /// <summary>
        /// Definiert Versionsunabhönging Datensatztyp
        /// </summary>
        private readonly ADMAInterpreter _interpreter = new ADMAInterpreter();

        /// <summary>
        /// Index List
        /// </summary>
        private readonly List<FileIndex> _sampleIndices = new List<FileIndex>();

        /// <summary>
        /// Spüricht auf die Aktuelle Index position des Stream
        /// </summary>
        private int _currentSampleIndex;

        /// <summary>
        /// True wenn original file soweit wie möglich nach Index durchsucht wurde
        /// </summary>
        private bool _fileScanned;

        public double Progress
        {
            get
            {
                // Progress is the stream position as a percent of Length minus 1, capped at 100.
                // For example, Length 1001 and Position 500 gives 50.0; a closed file or position
                // 0 gives 0.
                if (FileState == FileState.Open)
                {
                    if (_dataStream.Position == 0)
                    {
                        return 0;
                    }
                    double progress = (100.0 * _dataStream.Position) / (_dataStream.Length - 1);
                    if (progress > 100) { return 100; }

                    return progress;
                }

                return 0;
            }
        }

        public PositionState PositionState
        {
            get
            {
                if (FileState == FileState.Open)
                {
                    if (_dataStream.Position == 0)
                    {
                        return PositionState.BOF;
                    }
                    // EOF is reported once the position is within the last two bytes. For example,
                    // with Length 1000, positions 998 and above count as EOF.
                    if (_dataStream.Position >= (_dataStream.Length - 2))
                    {
                        return PositionState.EOF;
                    }
                    return PositionState.MOF;
                }
                // A closed reader reports BOF, not EOF.
                return PositionState.BOF;
            }
        }

        public FileState FileState
        {
            get
            {
                if (_dataStream != null)
                {
                    return FileState.Open;
                }
                return FileState.Closed;
            }
        }

        public int SampleIndex
        {
            get { return _currentSampleIndex; }
        }

        public int SampleCount
        {
            // Counts only samples indexed so far, not all samples in the file.
            get { return _sampleIndices.Count; }
        }

        /// <summary>
        /// Innitialisiere Reader
        /// </summary>
        /// <param name="FilePath"></param>
        public void InitReader(string FilePath)
        {
            // Reopening resets _fileScanned, _sampleIndices and _currentSampleIndex, so no index
            // built for an earlier file stays in place.
            _dataStream = File.OpenRead(FilePath);
            _dataStream.Seek(0, SeekOrigin.Begin);
            _fileScanned = false;
            _sampleIndices.Clear();
            _currentSampleIndex = 0;
        }

        /// <summary>
        /// Schließe Datei
        /// </summary>
        public void DeinitReader()
        {
            // The null-conditional call lets this run when no file is open; nulling the field is
            // what FileState checks.
            _dataStream?.Close();
            _dataStream = null;
        }

        /// <summary>
        /// Hole Datensatz
        /// </summary>
        /// <param name="readDirection"></param>
        /// <returns></returns>
        public ADMADataSample GetSample(Direction readDirection = Direction.Forward)
        {
            if (readDirection == Direction.Backward)
            {
                return getPreviousSample();
            }
            return getNextSample();
        }

        /// <summary>
        /// Hole Datensatz an Stelle sampleIndex
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <returns></returns>
        public ADMADataSample GetSample(int sampleIndex)
        {
            ADMADataSample sample = null;
            // Only indexed samples can be fetched. An index at or above SampleCount returns null
            // and leaves the position and current index as they were. On success the current index
            // moves here, so the next forward read continues from this sample.
            if (sampleIndex < SampleCount)
            {
                _currentSampleIndex = sampleIndex;
                _dataStream.Seek(_sampleIndices[_currentSampleIndex].Index, SeekOrigin.Begin);
                sample = _interpreter.CreateDataSample(_dataStream);
            }

            return sample;
        }

        /// <summary>
        /// Hole alle Datensätze zwischen Positionen
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IEnumerable<ADMADataSample> GetSampleRange(int sampleIndex, int count)
        {
            List<ADMADataSample> retValue = new List<ADMADataSample>();
            
            // A count of 0 or less yields an empty result. The first sample is fetched by index;
            // the rest come from forward reads, which may extend the index beyond the known
            // region.
            ADMADataSample dataSample = count > 0 ? GetSample(sampleIndex) : null;
            if (dataSample != null)
            {
                retValue.Add(dataSample);

                if (sampleIndex < SampleCount)
                {
                    for (int i = 1; i < count; i++)
                    {
                        dataSample = GetSample(Direction.Forward);
                        // A forward read also returns null when it skips a byte after a failed
                        // parse, so the range can hold fewer than count samples even before the
                        // end of the file.
                        if (dataSample == null)
                        {
                            break;
                        }
                        retValue.Add(dataSample);
                    }
                }
            }

                return retValue.AsEnumerable();
        }

        /// <summary>
        /// Hole den nächsten Datensatz und speichere Red IndelxPosition
        /// </summary>
        /// <returns></returns>
        private ADMADataSample getNextSample()
        {
            ADMADataSample dataSample = null;
            // First branch, with nothing indexed yet: the sample at the current position is
            // parsed. Only an exact ADMADataSample counts; subclasses or null are rejected.
            if (_dataStream.Position < _dataStream.Length - 1 && _sampleIndices.Count == 0 )
            {
                dataSample = _interpreter.CreateDataSample(_dataStream);
                if (dataSample != null && dataSample.GetType() == typeof(ADMADataSample))
                {
                    // The stored offset is the sample start: a 200 byte sample that leaves the
                    // stream at 1200 records 1000.
                    _sampleIndices.Add(new FileIndex() { Index = _dataStream.Position - dataSample.PackageSizeInByte, FormatID = dataSample.FormatID });
                    _currentSampleIndex = 0;
                }
                else
                {
                    // Moves one byte on from wherever the failed parse left the stream, so
                    // repeated calls scan forward byte by byte. Each such call returns null.
                    _dataStream.Seek(1, SeekOrigin.Current);
                }
            }
            else if (_dataStream.Position < _dataStream.Length - 1 && _currentSampleIndex == _sampleIndices.Count - 1)
            {
                // After a rewind to the start, the current sample is read past first, so it is not
                // indexed a second time.
                if (_dataStream.Position <= _sampleIndices[_currentSampleIndex].Index)
                {
                    GetSample(_currentSampleIndex);
                }
                // A new sample found here is appended, and the current index moves to it, so the
                // current sample stays the last indexed one while scanning.
                dataSample = _interpreter.CreateDataSample(_dataStream);
                if (dataSample != null && dataSample.GetType() == typeof(ADMADataSample))
                {
                    _sampleIndices.Add(new FileIndex() { Index = _dataStream.Position - dataSample.PackageSizeInByte, FormatID = dataSample.FormatID });
                    _currentSampleIndex++;
                }
                else
                {
                    _dataStream.Seek(1, SeekOrigin.Current);
                }
            }
            else if (_currentSampleIndex < _sampleIndices.Count - 1)
            {
                // Inside the indexed range no scanning happens; the stream jumps to the next
                // stored offset and that sample is parsed again.
                _currentSampleIndex++;
                _dataStream.Seek(_sampleIndices[_currentSampleIndex].Index, SeekOrigin.Begin);
                dataSample = _interpreter.CreateDataSample(_dataStream);
            }
            else if (_dataStream.Position >= _dataStream.Length && !_fileScanned)
            {
                // Reached only when no branch above applies and the stream is at its end. The
                // method then returns null, and the flag is set once.
                _fileScanned = true;
            }
            return dataSample;
        }

        /// <summary>
        /// Hole vorherigen Datensatz zwischen Positionen und Reduziere IndexPosition
        /// </summary>
        /// <returns></returns>
        private ADMADataSample getPreviousSample()
        {
            // Backward steps use only stored offsets. At index 0 the stream is rewound to byte 0
            // and null is returned while the current index stays 0, so the next forward read
            // starts at the first sample again.
            if (_currentSampleIndex > 0)
            {
                _currentSampleIndex--;
                _dataStream.Seek(_sampleIndices[_currentSampleIndex].Index, SeekOrigin.Begin);

                return _interpreter.CreateDataSample(_dataStream);
            }
            else
            {
                _dataStream.Seek(0, SeekOrigin.Begin);
            }

            return null;
        }

        /// <summary>
        /// Hole nächsten Datensatz
        /// </summary>
        /// <param name="dataStream"></param>
        /// <returns></returns>
        private ADMADataSample getSample(FileStream dataStream)
        {
            ADMADataSample dataSample = _interpreter.CreateDataSample(dataStream);
            if (dataSample != null && dataSample.GetType() == typeof(ADMADataSample))
            {
                return dataSample;
            }

            return null;
        }

        /// <summary>
        /// One index entry: the byte offset where a sample starts, plus the format it was read as.
        /// </summary>
        private struct FileIndex
        {
            public long Index;
            public FormatID FormatID;
        }
    }
}
