using System;
using System.Collections.Generic;
using System.IO;
using SelreBex.DataInterpretation;

namespace SelreBex.DataIO.FileIO
{
    /// <summary>
    /// Öffnet und liest Dateien
    /// </summary>
    /// <typeparam name="T">Datensatz Typ</typeparam>
    public abstract class FileReader<T> : IDisposable where T : DataSample
    {
        /// <summary>
        ///     Dateiinformation
        /// </summary>
        protected FileInfo _fileInfo;
        /// <summary>
        /// Guards Dispose so a second call does not close the file again.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        ///  Leseforschritt in %
        /// </summary>
        public abstract double Progress { get;  }

        /// <summary>
        /// FileState
        /// </summary>
        public abstract FileState FileState { get;  }

        /// <summary>
        /// PositionStates
        /// </summary>
        public abstract PositionState PositionState { get; }

        /// <summary>
        /// Vollständiger Dateiname
        /// </summary>
        public string FullName
        {
            get
            {
                if (_fileInfo != null) { return _fileInfo.FullName; }
                else { return string.Empty; }
            }
        }

        /// <summary>
        /// Dateipfad
        /// </summary>
        public string FilePath
        {
            get
            {
                if (_fileInfo != null) { return _fileInfo.DirectoryName; }
                else { return string.Empty; }
            }
        }

        /// <summary>
        /// Name der datei
        /// </summary>
        public string FileName
        {
            get 
            {
                if (_fileInfo != null) { return _fileInfo.Name; }
                else { return string.Empty; }
            }
        }

        /// <summary>
        /// Index des Aktuellen Datensatzes
        /// </summary>
        public abstract int SampleIndex { get; }

        /// <summary>
        /// Anzahl der Sets in der file
        /// </summary>
        public abstract int SampleCount { get; }

        /// <summary>
        /// Create und öffnet neue File für lesen
        /// </summary>
        /// <param name="path"></param>
        public FileReader(string path)
        {
            // This calls the abstract initFileReader from the base constructor, before any field
            // initialisers of the derived class have run. Derived overrides must not rely on their
            // own constructor state.
            LoadFile(path);
        }

        public FileReader()
        {
        }

        /// <summary>
        /// öffnet File für lesen
        /// </summary>
        /// <param name="path"></param>
        public void LoadFile(string path)
        {
            // Any open file is closed first, so one reader never holds two streams.
            if (FileState == FileState.Open)
            {
                CloseFile();
            }
            // If opening fails, the reader is returned to a closed state with _fileInfo cleared
            // before the error is passed on. "throw ex" resets the stack trace to this line.
            try
            {
                setFilePath(path);
                initFileReader();
            }
            catch (Exception ex)
            {
                CloseFile();
                throw ex;
            }
        }
        /// <summary>
        /// Schließt File wenn offen ist
        /// </summary>
        public void CloseFile()
        {
            // FileInfo is cleared before the derived reader is torn down, so deinitFileReader
            // cannot use _fileInfo.
            setFilePath(string.Empty);
            deinitFileReader();
        }

        /// <summary>
        ///  Lese Sample from Stream
        /// </summary>
        /// <param name="readDirection"></param>
        /// <returns>Sample</returns>
        public abstract T GetSample(Direction readDirection = Direction.Forward);
        /// <summary>
        /// Lese Sample bei Position
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <returns>Sample</returns>
        public abstract T GetSample(int sampleIndex);

        /// <summary>
        /// Lese ganze Samples
        /// </summary>
        /// <param name="sampleIndex">Start Index</param>
        /// <param name="count">Read count</param>
        /// <returns>Sample</returns>
        public abstract IEnumerable<T> GetSampleRange(int sampleIndex, int count);

        /// <summary>
        /// Öffne Datei für lesen
        /// </summary>
        protected abstract void  initFileReader();

        /// <summary>
        /// Schließe Dateistream
        /// </summary>
        protected abstract void deinitFileReader();

        /// <summary>
        /// Setze FileInfo
        /// </summary>
        /// <param name="path"></param>
        private void setFilePath(string path)
        {
            // Only the empty string clears the file info. Null goes on to new FileInfo, which
            // throws ArgumentNullException.
            if (path == string.Empty)
            {
                _fileInfo = null;
                return;
            }
            _fileInfo = new FileInfo(path);
        }

        /// <summary>
        /// There is no finalizer, so this runs only when Dispose is called explicitly and disposing
        /// is always true here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CloseFile();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
        }
               
    }
}
