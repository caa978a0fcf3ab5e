using System.Collections.Generic;
using SelreBex.DataInterpretation.ADMA;

namespace SelreBex.DataIO.FileIO
{
    /// <summary>
    /// The reader behind ADMAFileReader for one file coding. The coding-specific reader implements
    /// this and keeps its own stream and index.
    /// </summary>
    internal interface IADMASpecificReader
    {
        /// <summary>
        ///  Leseforschritt in Dateien
        /// </summary>
        public double Progress { get; }

        /// <summary>
        /// Aktuelle Standpunktmarker
        /// </summary>
        public PositionState PositionState { get; }

        /// <summary>
        /// Aktueller Schreib/leseverfahren
        /// </summary>
        public FileState FileState { get; }

        /// <summary>
        /// Index des Aktuellen Datensatzes
        /// </summary>
        public int SampleIndex { get; }

        /// <summary>
        /// Anzahl der Sets in der file
        /// </summary>
        public int SampleCount { get; }
        /// <summary>
        /// Innitialisiere Reader
        /// </summary>
        /// <param name="FilePath"></param>
        public void InitReader(string FilePath);
        /// <summary>
        /// Schließe Datei
        /// </summary>
        public void DeinitReader();
        /// <summary>
        /// Hole Datensatz
        /// </summary>
        /// <param name="readDirection"></param>
        /// <returns></returns>
        public ADMADataSample GetSample(Direction readDirection = Direction.Forward);
        /// <summary>
        /// Hole Datensatz an Stelle sampleIndex
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <returns></returns>
        public ADMADataSample GetSample(int sampleIndex);
        /// <summary>
        /// Hole alle Datensätze zwischen Positionen
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IEnumerable<ADMADataSample> GetSampleRange(int sampleIndex, int count);
    }
}
