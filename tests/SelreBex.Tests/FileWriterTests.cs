/*
 * Checks the create and close cycle of `FileWriter` through a subclass whose init and deinit hooks
 * each write one marker byte, so the file's text shows which hooks ran.
 */
using SelreBex.DataIO.FileIO;
using Xunit;

namespace SelreBex.Tests;

public class FileWriterTests
{
    /// <summary>
    /// A caller's writer: writes a start and an end mark.
    /// </summary>
    private class MarkWriter : FileWriter
    {
        /// <summary>
        /// Runs while `CreateFile` opens the file and writes the 'S' mark.
        /// </summary>
        protected override void initFileWriter() => _dataStream.WriteByte((byte)'S');

        /// <summary>
        /// Runs on `CloseFile` and writes the 'E' mark, giving "SE" in total.
        /// </summary>
        protected override void deinitFileWriter() => _dataStream?.WriteByte((byte)'E');
    }

    [Fact]
    public void CreateFileRefusesAnExistingFileAndCloseFileCloses()
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.dat");
        var writer = new MarkWriter();
        try
        {
            writer.CreateFile(path);
            Assert.Equal(FileState.Open, writer.FileState);
            writer.CloseFile();
            Assert.Equal(FileState.Closed, writer.FileState);
            Assert.Equal("SE", File.ReadAllText(path));

            // Creating over an existing file throws and leaves the writer closed. The file still
            // reads "SE", so neither hook wrote to it.
            Assert.ThrowsAny<Exception>(() => writer.CreateFile(path));
            Assert.Equal(FileState.Closed, writer.FileState);
            Assert.Equal("SE", File.ReadAllText(path));
        }
        finally
        {
            File.Delete(path);
        }
    }
}
