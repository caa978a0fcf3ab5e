using System;
using System.IO;

namespace SelreBex.DataIO.FileIO
{
    /// <summary>
    /// Schreibt Daten in Datei
    /// </summary>
    public abstract class FileWriter
    {
        /// <summary>
        ///     Datei Stream
        /// </summary>
        protected FileStream _dataStream;
        /// <summary>
        /// Set by setFileInfo and never cleared by CloseFile, so it keeps the last path after
        /// closing.
        /// </summary>
        protected FileInfo _fileInfo;

        /// <summary>
        /// FileState
        /// </summary>
        public FileState FileState
        {
            get
            {
                if(_dataStream != null)
                {
                    return FileState.Open;
                }
                return FileState.Closed;
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="path"></param>
        public FileWriter(string path)
        {
            CreateFile(path);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FileWriter()
        {
        }

        /// <summary>
        /// Erstellt neues File
        /// </summary>
        /// <param name="path"></param>
        public void CreateFile(string path)
        {
            // A writer holds only one file: any open stream is closed, with its final data
            // written, before a new one is created.
            if (_dataStream != null)
            {
                CloseFile();
            }

            // An existing file is never overwritten. This check runs before the try, so the
            // current state stays closed and the file info is left as it was.
            if (File.Exists(path))
            {
                throw new Exception();
            }
            try
            {
                setFileInfo(path);
                // The stream must exist before initFileWriter, since derived writers write their
                // start data through it.
                _dataStream = File.Create(path);
                initFileWriter();
            }
            catch(Exception ex) 
            {
                // On failure CloseFile calls deinitFileWriter even when init did not finish, so
                // derived teardown must cope with a half-initialised state.
                CloseFile();
                throw ex;
            }
            
        }

        /// <summary>
        /// Schreibt letzte daten und schließt File
        /// </summary>
        public void CloseFile()
        {
            // The derived writer flushes its final data while the stream is still open. Only after
            // that is the stream closed.
            deinitFileWriter();
            _dataStream?.Close();
            _dataStream = null;
        }

        /// <summary>
        /// Öffnet Datei für schreiben
        /// </summary>
        protected abstract void initFileWriter();

        /// <summary>
        /// Schließt Datei
        /// </summary>
        protected abstract void deinitFileWriter();

        /// <summary>
        /// Setze FileInfo
        /// </summary>
        /// <param name="path"></param>
        private void setFileInfo(string path)
        {
            if(path == string.Empty)
            {
                _fileInfo = null;
                return;
            }
            _fileInfo = new FileInfo(path);
        }
    }
}
