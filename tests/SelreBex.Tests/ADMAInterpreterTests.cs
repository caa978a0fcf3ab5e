/*
 * Exercises ADMAInterpreter on packets built by the Packets helpers. It decodes GBIN, GRnD, delta
 * and target packets from arrays and streams, picks definition versions, and answers catalogue
 * queries about formats, packages and channels. It also loads extra XML definitions from a folder,
 * queues received packets, and reads values, headers and clones from samples and collections. Each
 * test compares decoded header fields and channel values with fixed expected numbers.
 */
using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.ADMA;
using Xunit;

namespace SelreBex.Tests;

public class ADMAInterpreterTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test starts with an empty
    /// sample queue and the default preferred format, untouched by PreferredFormatID changes in
    /// other tests.
    /// </summary>
    private readonly ADMAInterpreter interpreter = new();

    [Theory]
    [InlineData("1.0.0.0", true)]
    [InlineData("1.0.1.0", false)]
    [InlineData("1.0.2.0", true)]
    public void GBINPacketGivesHeaderChannelsAndSampleTime(string headerVersion, bool asStream)
    {
        var packet = Packets.GBIN(headerVersion);
        var sample = asStream ? interpreter.CreateDataSample(new MemoryStream(packet)) : interpreter.CreateDataSample(packet);

        Assert.NotNull(sample);
        Assert.Equal(FormatID.ADMAnet, sample.FormatID);
        Assert.Equal(new Version(1, 0, 0, 0), sample.FormatVersionUsed);
        Assert.Equal(new Version(1, 0, 0, 0), sample.FormatVersionExpected);
        Assert.Equal(21345u, sample.SerialNumber);
        Assert.Equal("21-345", AdmaToolBox.AdmaSNToString(sample.SerialNumber));
        Assert.Equal("Test car", sample.Alias);
        // 84 bytes for every header version: the static part is 4+4+4+4+4+4+32 = 56 bytes, and the
        // dynamic part is seven 4-byte fields, 28 bytes.
        Assert.Equal(84u, sample.HeaderSizeInByte);
        Assert.Equal(Packets.GBINPackageSize, sample.PackageSizeInByte);

        var header = sample.ADMAHeader;
        Assert.Equal(new Version(headerVersion), header.HeaderVersionUsed);
        Assert.Equal(MessageTypeID.ADMA, header.SelreBexID);
        Assert.Equal(17u, header.ConfigId);
        Assert.Equal(ConfigFormat.Binary, header.ConfigFormat);
        Assert.Equal(new Version(2, 3, 4, 5), header.ConfigVersion);
        Assert.Equal(4096u, header.ConfigSize);
        Assert.Equal(128u, header.ByteOffset);
        Assert.Equal(4u, header.SliceSizeInByte);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, header.SliceData);
        Assert.Equal(headerVersion == "1.0.2.0" ? 36u : 0u, header.DataSizeInByte);

        // Values come back in the order of the IDs passed; channel 2000 reads 0 because it is a
        // Bool channel holding false.
        Assert.Equal(new[] { 0m, 1m, 1m, -0.5m, 10m, 21.5m, 48.5m, 1.75m, 3_600_000m, 2200m, 18m },
            sample.GetValuesDecimal(2000, 2001, 3000, 3001, 3104, 3110, 3200, 3201, 3196, 3197, 3198));
        Assert.False(((ChannelBool)sample.GetChannel(2000)).ValueBool);
        Assert.Equal(2200m, sample.SampleTime.INSTimeWeek);
        // Worked: 1980-01-06 plus 2200 weeks (15 400 days) plus the 3 600 000 ms of INSTimeMsec,
        // one hour; the expected UTC time carries no shift by the 18 leap seconds.
        Assert.Equal(new DateTime(1980, 1, 6).AddDays(2200 * 7).AddHours(1), sample.SampleTime.UTCTimeStamp);
        Assert.Equal(18m, sample.SampleTime.LeapSeconds);
    }

    /// <summary>
    /// A format version whose major.minor has no definition, and a packet cut to 100 bytes, each
    /// give null rather than an exception, through both overloads.
    /// </summary>
    [Fact]
    public void GBINPacketOfOtherMinorVersionOrCutShortGivesNull()
    {
        Assert.Null(interpreter.CreateDataSample(Packets.GBIN(formatVersion: "1.1.0.0")));
        Assert.Null(interpreter.CreateDataSample(Packets.GBIN()[..100]));
        Assert.Null(interpreter.CreateDataSample(new MemoryStream(Packets.GBIN()[..100])));
    }

    [Fact]
    public void GBINPacketOfHigherBuildUsesDefinitionOfSameMinorVersion()
    {
        var sample = interpreter.CreateDataSample(Packets.GBIN("1.0.0.0", formatVersion: "1.0.5.0"))!;

        Assert.Equal(new Version(1, 0, 0, 0), sample.FormatVersionUsed);
        Assert.Equal(new Version(1, 0, 5, 0), sample.FormatVersionExpected);
    }

    [Fact]
    public void GRnDPacketGivesDebugChannels()
    {
        var sample = interpreter.CreateDataSample(Packets.GRnD(new uint[] { 7, 9 }, new[] { 2.5f }))!;

        Assert.Equal(FormatID.ADMADebug, sample.FormatID);
        Assert.Equal(MessageTypeID.GRnD, sample.SelreBexID);
        // Names are numbered per data type: the two uints become DebugUINT32_0 and _1, and the
        // float becomes DebugFLOAT_0.
        Assert.Equal(new[] { "DebugUINT32_0", "DebugUINT32_1", "DebugFLOAT_0" }, sample.GetChannelNames());
        Assert.Equal(new[] { 7m, 9m, 2.5m }, sample.GetValuesDecimal());
        // The header is only the 56-byte static part; the 28-byte dynamic part is absent from GRnD
        // packets.
        Assert.Equal(56u + 8 + 12, sample.PackageSizeInByte);
        Assert.Equal(56u, sample.ADMAHeader.HeaderSizeInByte);
    }

    /// <summary>
    /// Delta 7.1 adds channel 6025, holding the target serial number, and is 4 bytes longer, 44
    /// against 40.
    /// </summary>
    [Theory]
    [InlineData(false, "7.0.0.0", 40u)]
    [InlineData(true, "7.1.0.0", 44u)]
    public void DeltaPacketGivesItsVersion(bool version71, string version, uint packageSize)
    {
        var sample = interpreter.CreateDataSample(Packets.Delta(version71, targetSerialNumber: 31234))!;

        Assert.Equal(FormatID.AddOnDelta, sample.FormatID);
        Assert.Equal(new Version(version), sample.FormatVersionUsed);
        Assert.Equal(packageSize, sample.PackageSizeInByte);
        Assert.Equal(new[] { 12.345m, -2.5m, 1.5m, 1m }, sample.GetValuesDecimal(6000, 6001, 6002, 6010));
        Assert.Equal(version71, sample.Contains(6025));
        if (version71)
        {
            Assert.Equal(31234m, sample.GetChannel(6025).Value);
        }
    }

    [Fact]
    public void TargetPacketFollowsPreferredFormatAndVersionNibble()
    {
        var target = interpreter.CreateDataSample(Packets.Target(0x13))!;
        Assert.Equal(FormatID.TargetData, target.FormatID);
        Assert.Equal(new Version(6, 0, 0, 0), target.FormatVersionUsed);
        Assert.Equal(31234u, target.SerialNumber);
        // 45 296 789 ms after midnight is 12 h 34 min 56.789 s.
        Assert.Equal(45_296_789m, target.SampleTime.GPSTimeSinceMidnight);
        Assert.Equal(new[] { 5m, -3m }, target.GetValuesDecimal(7000, 7001));

        // Setting ADMAnet after SRData has no effect, and the property stays SRData.
        interpreter.PreferredFormatID = FormatID.SRData;
        interpreter.PreferredFormatID = FormatID.ADMAnet;
        Assert.Equal(FormatID.SRData, interpreter.PreferredFormatID);
        // With SRData preferred, this target packet decodes as SRData 7.0, a 124-byte package, and
        // still yields serial number 31234.
        var robot = interpreter.CreateDataSample(Packets.Target(0x04))!;
        Assert.Equal(FormatID.SRData, robot.FormatID);
        Assert.Equal(new Version(7, 0, 0, 0), robot.FormatVersionUsed);
        Assert.Equal(124u, robot.PackageSizeInByte);
        Assert.Equal(31234u, robot.SerialNumber);

        // This packet yields null even with a preferred format set.
        Assert.Null(interpreter.CreateDataSample(Packets.Target(0x05)));
    }

    [Fact]
    public void BytesWithoutKnownStartGiveNull()
    {
        Assert.Null(interpreter.CreateDataSample(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        // Neither bytes without a known start nor an array shorter than the four-byte message type
        // yields a sample.
        Assert.Null(interpreter.CreateDataSample(new byte[] { 0x47, 0x42 }));
    }

    [Fact]
    public void CatalogueListsFormatsVersionsChannelsAndPackages()
    {
        // The order of the returned formats is not fixed, so both sides are sorted.
        Assert.Equal(new[] { FormatID.ADMAnet, FormatID.AddOnDelta, FormatID.TargetData, FormatID.SRData }.OrderBy(f => f),
            interpreter.AvailableFormatIDs!.OrderBy(f => f));
        Assert.Equal(new[] { new Version(7, 0, 0, 0), new Version(7, 1, 0, 0) }, interpreter.GetAvailableVersions(FormatID.AddOnDelta)!.Order());
        // Without a version, the highest available one is used, 7.1 for AddOnDelta; this is why
        // the unversioned GetChannelIDs below contains 6025 and the 7.0 call does not.
        Assert.Equal(new Version(7, 1, 0, 0), interpreter.CreateDataSample(FormatID.AddOnDelta)!.FormatVersionUsed);
        Assert.Equal(new Version(6, 0, 0, 0), interpreter.CreateDataSample(FormatID.TargetData, new Version(6, 0, 0, 0))!.FormatVersionUsed);

        var v70 = new Version(7, 0, 0, 0);
        Assert.Contains(6025u, interpreter.GetChannelIDs(FormatID.AddOnDelta));
        Assert.DoesNotContain(6025u, interpreter.GetChannelIDs(FormatID.AddOnDelta, v70));
        Assert.DoesNotContain(6025u, interpreter.GetChannelIDsAsArray(FormatID.AddOnDelta, v70));
        // Package 6, named Time in the sample test, holds the time channels 3196 to 3198.
        Assert.Equal(new uint[] { 3196, 3197, 3198 }, interpreter.GetChannelIDsFromPackageID(FormatID.ADMAnet, 6));
        Assert.Equal(new uint[] { 1, 2 }, interpreter.GetPackagesIDsAsArray(FormatID.AddOnDelta));
        // Version 7.0 has the single package Delta, while the unversioned call lists packages 1
        // and 2.
        Assert.Equal(new[] { "Delta" }, interpreter.GetPackageNames(FormatID.AddOnDelta, v70));
        Assert.Equal("TargetInfo", interpreter.GetPackageIDsNames(FormatID.SRData)[1]);
        Assert.Equal(new[] { "INSTimeMsec", "LeapSeconds" }, interpreter.GetChannelNamesAsArray(FormatID.ADMAnet, 3196, 3198));
        Assert.Equal("INSTimeWeek", interpreter.GetChannelIDsNames(FormatID.ADMAnet)[3197]);
        Assert.Equal(new[] { Unit.g, Unit.DegCelcius, Unit.Week }, interpreter.GetUnitsAsArray(FormatID.ADMAnet, 3000, 3110, 3197));
        Assert.Equal(new[] { "m/s", "°" }, interpreter.GetUnitNamesAsArray(FormatID.ADMAnet, 3104, 3200));
        Assert.Equal(3110u, interpreter.GetChannelIDfromName(FormatID.ADMAnet, "TempIMU"));
        // An unknown name gives 0 instead of throwing.
        Assert.Equal(0u, interpreter.GetChannelIDfromName(FormatID.ADMAnet, "NoSuchChannel"));
        Assert.Equal(new[] { FormatID.TargetData, FormatID.SRData }.OrderBy(f => f), interpreter.GetFormatIDsAsArray(7031).OrderBy(f => f));
        Assert.True(interpreter.Contains(FormatID.TargetData, 7024));
        Assert.Equal(new[] { true, false }, interpreter.Contains(FormatID.TargetData, v70, 7002, 7050));
        Assert.Equal(new[] { true, false }, interpreter.ContainsPackage(FormatID.ADMAnet, 6u, 7u));

        // A format or version without a definition throws here, unlike packet decoding, which
        // returns null.
        Assert.Throws<DataFormatUnknownException>(() => interpreter.CreateDataSample(FormatID.AddOnBraking));
        Assert.Throws<DataFormatUnknownException>(() => interpreter.CreateDataSample(FormatID.ADMAnet, new Version(9, 0, 0, 0)));
    }

    /// <summary>
    /// The folder lies next to the test binaries and is written before the interpreter is built;
    /// finally deletes it so later interpreters see only the built-in definitions.
    /// </summary>
    [Fact]
    public void ExternalDefinitionsAddAndReplaceVersionsAndBrokenFilesAreSkipped()
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "XMLDefinitions");
        Directory.CreateDirectory(folder);
        try
        {
            // All files derive from the built-in 7.0 definition: a.xml renames a channel in 7.0,
            // b.xml moves it to 7.2, c.xml names a data type outside DataType, and d.xml is not
            // well-formed XML.
            var delta = internalDefinition("AddOnDelta_V7_0_0_0.xml");
            File.WriteAllText(Path.Combine(folder, "a.xml"), delta.Replace("DeltaDistLong", "ExternalDistance"));
            File.WriteAllText(Path.Combine(folder, "b.xml"), delta.Replace("<FormatVersion>7.0.0.0", "<FormatVersion>7.2.0.0"));
            File.WriteAllText(Path.Combine(folder, "c.xml"), delta.Replace("<DataType>INT", "<DataType>TEXT"));
            File.WriteAllText(Path.Combine(folder, "d.xml"), "<MessageFormatDefinition>");

            var external = new ADMAInterpreter();

            // The three versions are 7.0 replaced by a.xml, the built-in 7.1, and 7.2 from b.xml;
            // the broken c.xml and d.xml are skipped.
            Assert.Equal(3, external.GetAvailableVersions(FormatID.AddOnDelta)!.Count());
            Assert.Equal(6000u, external.GetChannelIDfromName(FormatID.AddOnDelta, new Version(7, 0, 0, 0), "ExternalDistance"));
            // 7.1 keeps its built-in names, so a replacement touches only the version it declares.
            Assert.Equal(6000u, external.GetChannelIDfromName(FormatID.AddOnDelta, new Version(7, 1, 0, 0), "DeltaDistLong"));
            Assert.Equal(new Version(7, 2, 0, 0), external.CreateDataSample(FormatID.AddOnDelta)!.FormatVersionUsed);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ReceivedPacketsAreQueuedInOrder()
    {
        interpreter.CreateMultiDataSample(Packets.GBIN(insTimeMsec: 1000));
        // These bytes decode to nothing, so eight calls queue seven samples, which are dequeued in
        // arrival order.
        interpreter.CreateMultiDataSample(new byte[] { 9, 9, 9, 9, 9 });
        interpreter.CreateMultiDataSample(Packets.Delta());
        interpreter.CreateMultiDataSample(new ReceivedData(new DateTime(2026, 1, 2), Packets.Target()));
        interpreter.CreateMultiDataSample(Packets.GRnD(new uint[] { 5 }, Array.Empty<float>()));
        interpreter.CreateMultiDataSample(Packets.GBIN(insTimeMsec: 2000));
        interpreter.CreateMultiDataSample(Packets.Delta(true, targetSerialNumber: 31234));
        interpreter.PreferredFormatID = FormatID.SRData;
        // The preference affects only packets decoded after it is set: this target packet becomes
        // SRData, while the earlier one stayed TargetData.
        interpreter.CreateMultiDataSample(Packets.Target());

        Assert.Equal(7, interpreter.CountAvailableDataSample);
        Assert.Equal(1000m, interpreter.DequeDataSample().GetChannel(3196).Value);
        Assert.Equal(FormatID.AddOnDelta, interpreter.DequeDataSample().FormatID);
        var target = interpreter.DequeDataSample();
        Assert.Equal(FormatID.TargetData, target.FormatID);
        // The timestamp given with ReceivedData is kept on the sample's RawData.
        Assert.Equal(new DateTime(2026, 1, 2), target.RawData.TimeStamp);
        Assert.Equal(new[] { 5m }, interpreter.DequeDataSample().GetValuesDecimal());
        Assert.Equal(2000m, interpreter.DequeDataSample().GetChannel(3196).Value);
        var delta71 = interpreter.DequeDataSample();
        Assert.Equal(new Version(7, 1, 0, 0), delta71.FormatVersionUsed);
        Assert.Equal(31234m, delta71.GetChannel(6025).Value);
        Assert.Equal(FormatID.SRData, interpreter.DequeDataSample().FormatID);
        // All seven samples are gone by now, so one more packet makes the count 1.
        interpreter.CreateMultiDataSample(Packets.GBIN());
        Assert.Equal(1, interpreter.CountAvailableDataSample);

        interpreter.ClearDataBuffer();
        Assert.Equal(0, interpreter.CountAvailableDataSample);
        // Dequeuing from an empty queue gives null, not an exception.
        Assert.Null(interpreter.DequeDataSample());
    }

    [Fact]
    public void SampleAndCollectionGiveValuesHeadersAndClones()
    {
        // Raw acceleration 2500 reads as AccBodyX 1.0 g here, and 5000 reads as 2.0 g in the
        // collection below.
        var sample = interpreter.CreateDataSample(Packets.GBIN(accelerationXRaw: 2500))!;

        Assert.Equal(new[] { 1.0, -0.5 }, sample.GetValuesDouble(3000, 3001));
        // Values get four decimals, and every value or name ends with a comma, the last included.
        Assert.Equal("1.0000,-0.5000,", sample.GetValuesString(3000, 3001));
        Assert.Equal("AccBodyX,TempIMU,", sample.GetHeader(3000, 3110));
        Assert.Equal("g,°C,", sample.GetHeaderUnits(3000, 3110));
        // ID 1 is not in the sample and gives Unknown instead of throwing.
        Assert.Equal(new[] { ChannelType.Bool, ChannelType.Numeric, ChannelType.Unknown }, sample.GetChannelType(2000, 3000, 1));
        Assert.Equal(new uint[] { 3000, 3001 }, sample.GetPackage(2).ChannelIDs);
        Assert.Equal(new[] { "Velocity", "Time" }, sample.GetPackages(3, 6).Select(p => p.Name));

        // The clone holds new header and raw data objects with equal content, and keeps serial
        // number, alias and expected version.
        var clone = (ADMADataSample)sample.DeepClone();
        Assert.Equal(sample.ADMAHeader.ConfigId, clone.ADMAHeader.ConfigId);
        Assert.NotSame(sample.ADMAHeader, clone.ADMAHeader);
        Assert.Equal(sample.RawData.ReceivedBytes, clone.RawData.ReceivedBytes);
        Assert.NotSame(sample.RawData, clone.RawData);
        Assert.Equal(21345u, clone.SerialNumber);
        Assert.Equal(sample.Alias, clone.Alias);
        Assert.Equal(sample.FormatVersionExpected, clone.FormatVersionExpected);

        var delta = interpreter.CreateDataSample(Packets.Delta())!;
        var deltaClone = (ADMADataSample)delta.DeepClone();
        // The delta sample has no ADMA header, and its clone has none either.
        Assert.Null(deltaClone.ADMAHeader);
        Assert.Equal(delta.RawData.ReceivedBytes, deltaClone.RawData.ReceivedBytes);

        // An empty collection gives null for values and names, not empty arrays.
        var collection = new ADMADataSampleCollection(FormatID.ADMAnet, new Version(1, 0, 0, 0));
        Assert.Null(collection.GetValuesDecimal());
        Assert.Null(collection.GetChannelNames());
        collection.AddDataSample(sample);
        collection.AddDataSample(interpreter.CreateDataSample(Packets.GBIN(accelerationXRaw: 5000))!);
        // The delta sample does not match the collection's ADMAnet format, so the count stays 2.
        collection.AddDataSample(interpreter.CreateDataSample(Packets.Delta())!);

        Assert.Equal(2, collection.Count);
        // One row per sample and one column per ID: AccBodyX is 1 and 2 g, and channel 3104 is 10
        // in both rows.
        Assert.Equal(new decimal[,] { { 1m, 10m }, { 2m, 10m } }, collection.GetValuesDecimal(3000, 3104));
        // Without IDs, all 11 channels of the format are returned as columns.
        Assert.Equal(11, collection.GetValuesDouble().GetLength(1));
        Assert.Equal(sample.GetHeader(), collection.GetHeader());
        Assert.Equal(new[] { "g" }, collection.GetUnitNamesAsArray(3000));
    }

    private static string internalDefinition(string fileName)
    {
        // Built-in definitions are embedded resources named by namespace path plus file name, and
        // are read to the end as text.
        using var stream = typeof(ADMAInterpreter).Assembly.GetManifestResourceStream($"SelreBex.DataInterpretation.ADMA.XMLResources.{fileName}")!;
        return new StreamReader(stream).ReadToEnd();
    }
}
