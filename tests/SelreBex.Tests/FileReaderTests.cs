/*
 * Checks reading of ADMA recording files that are built from `Packets` and written to temporary
 * files, often with stray bytes between packets. The tests cover stepping forward and backward
 * through the samples, access by index and by range, loading and closing files, reusing a BIN
 * reader for a second file, and grouping samples into blocks. xUnit creates a new instance of the
 * class for each test, so each test gets its own temporary folder, and `Dispose` deletes that
 * folder together with every file in it.
 */
using SelreBex.DataInterpretation.ADMA;
using SelreBex.DataIO.FileIO.ADMA;
using Xunit;

namespace SelreBex.Tests;

public class FileReaderTests : IDisposable
{
    /// <summary>
    /// Each test's folder. Every file from `writeFile` lands here, so the recursive delete in
    /// `Dispose` removes them all.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Writes the packets back to back into a file of the given extension.
    /// </summary>
    private string writeFile(string extension, params byte[][] packets)
    {
        // A GUID file name keeps the files apart when one test writes several files into the same
        // folder.
        var path = Path.Combine(folder, $"{Guid.NewGuid()}{extension}");
        File.WriteAllBytes(path, packets.SelectMany(p => p).ToArray());
        return path;
    }

    /// <summary>
    /// Three bytes that start none of the packets built by `Packets`, placed between packets so the
    /// readers must skip over them.
    /// </summary>
    private static readonly byte[] stray = { 1, 2, 3 };

    [Fact]
    public void FileReaderWalksForwardSkippingStrayBytesAndBack()
    {
        // The file holds four packets: two GBIN packets at 1000 and 2000 ms, a version 7.1 delta
        // packet and a target packet, with stray bytes before the first packet and before the
        // delta.
        var path = writeFile(".gsdb", stray, Packets.GBIN(insTimeMsec: 1000), Packets.GBIN(insTimeMsec: 2000), stray, Packets.Delta(true, targetSerialNumber: 5), Packets.Target());
        using var reader = new ADMAFileReader(path);
        Assert.Equal(FileState.Open, reader.FileState);
        Assert.Equal(PositionState.BOF, reader.PositionState);

        var samples = new List<ADMADataSample>();
        var calls = 0;
        // Calls that find no sample return null. The loop counts every call, so the test can check
        // how many steps reaching EOF takes.
        while (reader.PositionState != PositionState.EOF)
        {
            var sample = reader.GetSample(Direction.Forward);
            calls++;
            if (sample != null) samples.Add(sample);
            // The reader must leave BOF as soon as the first sample has been read.
            if (samples.Count == 1) Assert.Equal(PositionState.MOF, reader.PositionState);
        }

        Assert.Equal(new[] { FormatID.ADMAnet, FormatID.ADMAnet, FormatID.AddOnDelta, FormatID.TargetData }, samples.Select(s => s.FormatID));
        // Channel 3196 reads back the `insTimeMsec` value that was written into the GBIN packet.
        Assert.Equal(2000m, samples[1].GetChannel(3196).Value);
        // Ten calls yield four samples, so six of the calls return null before EOF is reached.
        Assert.Equal(10, calls);
        Assert.Equal(4, reader.SampleCount);
        // `SampleIndex` is zero-based, so after four samples it is 3, the last index.
        Assert.Equal(3, reader.SampleIndex);
        Assert.Equal(100, reader.Progress);

        // Stepping backward from EOF first returns index 2. The last sample, already returned, is
        // not repeated.
        Assert.Equal(FormatID.AddOnDelta, reader.GetSample(Direction.Backward).FormatID);
        Assert.Equal(2000m, reader.GetSample(Direction.Backward).GetChannel(3196).Value);
        Assert.Equal(1000m, reader.GetSample(Direction.Backward).GetChannel(3196).Value);
        // A backward step past index 0 returns null and sets BOF, while the index stays at 0.
        Assert.Null(reader.GetSample(Direction.Backward));
        Assert.Equal(PositionState.BOF, reader.PositionState);
        Assert.Equal(0, reader.SampleIndex);
        // Going forward from BOF then gives index 1 (2000 ms), not index 0 again.
        Assert.Equal(2000m, reader.GetSample(Direction.Forward).GetChannel(3196).Value);

        Assert.Equal(FormatID.TargetData, reader.GetSample(3).FormatID);
        // Index 4 is one past the last sample, so the call returns null rather than throwing.
        Assert.Null(reader.GetSample(4));
        Assert.Equal(1000m, reader.GetSample(0).GetChannel(3196).Value);
        // The second argument is a count: (1, 2) gives indices 1 and 2, and (0, 1) gives only
        // index 0.
        Assert.Equal(new[] { FormatID.ADMAnet, FormatID.AddOnDelta }, reader.GetSampleRange(1, 2).Select(s => s.FormatID));
        Assert.Equal(new[] { 1000m }, reader.GetSampleRange(0, 1).Select(s => s.GetChannel(3196).Value));
        // A count of 5 that starts at index 2 is cut down to the two samples that are left.
        Assert.Equal(new[] { FormatID.AddOnDelta, FormatID.TargetData }, reader.GetSampleRange(2, 5).Select(s => s.FormatID));
    }

    [Fact]
    public void LoadFileCloseFileAndUnknownExtensions()
    {
        var reader = new ADMAFileReader(writeFile(".gsdb", Packets.Delta()));
        var second = writeFile(".gsdb", Packets.Target());
        // `LoadFile` on a reader that is already open switches to the new file.
        reader.LoadFile(second);
        Assert.Equal(second, reader.FullName);
        Assert.Equal(FormatID.TargetData, reader.GetSample(Direction.Forward).FormatID);

        reader.CloseFile();
        Assert.Equal(FileState.Closed, reader.FileState);
        Assert.Equal(string.Empty, reader.FileName);

        // An extension the reader does not know throws `FileFormatUnknownException` and leaves the
        // reader closed with no file name.
        Assert.Throws<FileFormatUnknownException>(() => reader.LoadFile(writeFile(".bin", Packets.Delta())));
        Assert.Equal(FileState.Closed, reader.FileState);
        Assert.Equal(string.Empty, reader.FullName);

        // A `.gsda` file is taken by name, but the reader stays `Closed`.
        reader.LoadFile(writeFile(".gsda", Packets.Delta()));
        Assert.Equal(FileState.Closed, reader.FileState);
        Assert.EndsWith(".gsda", reader.FileName);

        reader.LoadFile(second);
        // `Dispose` closes a reader that has an open file.
        reader.Dispose();
        Assert.Equal(FileState.Closed, reader.FileState);
        File.Delete(second);
    }

    [Fact]
    public void BINReaderStartsANewIndexForASecondFile()
    {
        var reader = new ADMABINReader();
        // Two samples are read so that the first file has a non-empty index before the reader is
        // deinitialised.
        reader.InitReader(writeFile(".gsdb", Packets.GBIN(insTimeMsec: 1000), Packets.GBIN(insTimeMsec: 2000)));
        reader.GetSample(Direction.Forward);
        reader.GetSample(Direction.Forward);
        reader.DeinitReader();

        reader.InitReader(writeFile(".gsdb", Packets.Target()));

        // `SampleCount` starts again at 0 for the second file and grows only as samples are read.
        // It does not carry over the two samples from the first file.
        Assert.Equal(0, reader.SampleCount);
        Assert.Equal(FormatID.TargetData, reader.GetSample(Direction.Forward).FormatID);
        Assert.Equal(1, reader.SampleCount);
        reader.DeinitReader();
    }

    [Fact]
    public void BlockReaderGroupsByFormatVersionAndTargetSerialNumber()
    {
        // The file holds nine packets: three GBIN packets, three version 7.1 deltas (two with
        // serial 5, one with serial 6), one version 7.0 delta and one target.
        var path = writeFile(".gsdb", Packets.GBIN(insTimeMsec: 1000), stray, Packets.Delta(true, targetSerialNumber: 5),
            Packets.Delta(true, targetSerialNumber: 6), Packets.Delta(), Packets.GBIN(insTimeMsec: 2000),
            Packets.Target(), Packets.Delta(true, targetSerialNumber: 5), Packets.GBIN(insTimeMsec: 3000), stray);
        using var blockReader = new ADMABlockFileReader(path);

        // A block of 6 samples takes the first six packets. Groups keep the order in which they
        // first appear, and the two GBIN packets, though other packets lie between them, share one
        // group of 2.
        var block = blockReader.GetNextBlock(6);
        Assert.Equal(new[] { "ADMAnet 1.0.0.0 0 2", "AddOnDelta 7.1.0.0 5 1", "AddOnDelta 7.1.0.0 6 1", "AddOnDelta 7.0.0.0 0 1", "TargetData 7.0.0.0 0 1" },
            block.Select(c => $"{c.FormatID} {c.FormatVersion} {c.TargetSN} {c.Count}"));
        // Values come back as a 2×1 array, with one row for each sample in the group.
        Assert.Equal(new decimal[,] { { 1000m }, { 2000m } }, block[0].GetValuesDecimal(3196));

        block = blockReader.GetNextBlock(6);
        // Each block starts new groups: the remaining serial 5 delta and the 3000 ms GBIN packet
        // form two groups of one.
        Assert.Equal(new[] { "AddOnDelta 7.1.0.0 5 1", "ADMAnet 1.0.0.0 0 1" }, block.Select(c => $"{c.FormatID} {c.FormatVersion} {c.TargetSN} {c.Count}"));
        Assert.Equal(PositionState.EOF, blockReader.PositionState);
        Assert.Empty(blockReader.GetNextBlock(6));

        blockReader.ResetBlockFileReader();
        // After the reset, a large block takes the whole file. Gives 3 ADMAnet, 2 serial 5 deltas,
        // then one each for serial 6, version 7.0 and target.
        Assert.Equal(new[] { 3, 2, 1, 1, 1 }, blockReader.GetNextBlock(100).Select(c => c.Count));
    }
}
