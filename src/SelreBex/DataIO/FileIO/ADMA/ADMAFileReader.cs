/*
 * Opens GSD files by picking a format-specific reader from the file extension: ".gsdb" gets an
 * ADMABINReader. Every property and read call is passed on to that reader. FileReader calls
 * initFileReader when loading and deinitFileReader when closing. When no specific reader is set,
 * the properties fall back to defaults: progress 0, position BOF, state Closed, and index and
 * count 0.
 */
using System.Collections.Generic;
using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.ADMA;

namespace SelreBex.DataIO.FileIO.ADMA
{
    /// <summary>
    /// Reader für GSD Files
    /// </summary>
    public class ADMAFileReader : FileReader<ADMADataSample>
    {
        /// <summary>
        /// IADMAfileReader für entsprechendes file format
        /// </summary>
       private IADMASpecificReader _specificReader;
        /// <summary>
        /// Aktueller Codierungsformat
        /// </summary>        
        private FileCoding _fileCoding;

        public override double Progress
        {
            get
            {
                if (_specificReader != null)
                {
                    return _specificReader.Progress;
                }
                return 0;
            }
        }
        public override PositionState PositionState
        {
            get
            {
                if (_specificReader != null)
                {
                    return _specificReader.PositionState;
                }
                return PositionState.BOF;
            }
        }
        public override FileState FileState
        {
            get
            {
                if (_specificReader != null)
                {
                    return _specificReader.FileState;
                }
                return FileState.Closed;
            }
        }


        public override int SampleIndex
        { 
            get
            {
                if (_specificReader != null)
                {
                    return _specificReader.SampleIndex;
                }
                return 0;
            }
        }

        public override int SampleCount
        {
            get
            {
                if (_specificReader != null)
                {
                    return _specificReader.SampleCount;
                }
                return 0;
            }
        }

        public ADMAFileReader(string path) : base(path) { }
        public ADMAFileReader() : base() { }


        /// <summary>
        /// The read calls go straight to the specific reader without a null check, so they need a
        /// loaded file with a reader in place.
        /// </summary>
        public override ADMADataSample GetSample(Direction readDirection = Direction.Forward)
        {
            return _specificReader.GetSample(readDirection);
        }

        public override ADMADataSample GetSample(int sampleIndex)
        {
            return _specificReader.GetSample(sampleIndex);
        }

        public override IEnumerable<ADMADataSample> GetSampleRange(int sampleIndex, int count)
        {
            return _specificReader.GetSampleRange(sampleIndex, count);
        }

        protected override void initFileReader()
        {
            // The extension check ignores case, so ".GSDB" counts as ".gsdb".
            setFileCoding(_fileInfo.Extension);
            // An unrecognised extension throws FileFormatUnknownException. FileReader.LoadFile
            // catches it, closes the file and throws it again.
            if (_fileCoding == FileCoding.UNKNOWN)
            {
                throw new FileFormatUnknownException();
            }

            setReader(_fileCoding);
            // The extension and full path both come from the FileInfo that FileReader set just
            // before calling this method.
            _specificReader?.InitReader(_fileInfo.FullName);
        }
        protected override void deinitFileReader()
        {
            // After the reader closes its stream, the empty extension sets the coding to UNKNOWN,
            // and setReader then sets the reader to null, so every property falls back to its
            // default.
            _specificReader?.DeinitReader();
            setFileCoding("");
            setReader(_fileCoding);
        }

        /// <summary>
        /// Setze fileTyp
        /// </summary>
        /// <param name="extension"></param>
        private void setFileCoding(string extension)
        {
            // Lowercasing with the invariant culture makes the match case-insensitive the same way
            // on every system locale.
            switch (extension.ToLowerInvariant())
            {
                case ".gsda": _fileCoding = FileCoding.ASCII; break;
                case ".gsdb": _fileCoding = FileCoding.BIN; break;
                default: _fileCoding = FileCoding.UNKNOWN; break;
            }
        }
        /// <summary>
        /// Wähle reader für entsprechendes format
        /// </summary> 
        /// <param name="fileCoding"></param>
        private void setReader(FileCoding fileCoding)
        {
            switch (fileCoding)
            {
                case FileCoding.BIN: 
                    _specificReader = new ADMABINReader();
                    break;
                case FileCoding.ASCII: 
                    break;
                case FileCoding.UNKNOWN:
                default:
                    _specificReader = null;
                    break;
            }
        }
    }
}
