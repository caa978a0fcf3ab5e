using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.ADMA;
using Xunit;

namespace SelreBex.Tests;

public class ADMAInterpreterTests
{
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

        Assert.Equal(new[] { 0m, 1m, 1m, -0.5m, 10m, 21.5m, 48.5m, 1.75m, 3_600_000m, 2200m, 18m },
            sample.GetValuesDecimal(2000, 2001, 3000, 3001, 3104, 3110, 3200, 3201, 3196, 3197, 3198));
        Assert.False(((ChannelBool)sample.GetChannel(2000)).ValueBool);
        Assert.Equal(2200m, sample.SampleTime.INSTimeWeek);
        Assert.Equal(new DateTime(1980, 1, 6).AddDays(2200 * 7).AddHours(1), sample.SampleTime.UTCTimeStamp);
        Assert.Equal(18m, sample.SampleTime.LeapSeconds);
    }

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
        Assert.Equal(new[] { "DebugUINT32_0", "DebugUINT32_1", "DebugFLOAT_0" }, sample.GetChannelNames());
        Assert.Equal(new[] { 7m, 9m, 2.5m }, sample.GetValuesDecimal());
        Assert.Equal(56u + 8 + 12, sample.PackageSizeInByte);
        Assert.Equal(56u, sample.ADMAHeader.HeaderSizeInByte);
    }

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
        Assert.Equal(45_296_789m, target.SampleTime.GPSTimeSinceMidnight);
        Assert.Equal(new[] { 5m, -3m }, target.GetValuesDecimal(7000, 7001));

        interpreter.PreferredFormatID = FormatID.SRData;
        interpreter.PreferredFormatID = FormatID.ADMAnet;
        Assert.Equal(FormatID.SRData, interpreter.PreferredFormatID);
        var robot = interpreter.CreateDataSample(Packets.Target(0x04))!;
        Assert.Equal(FormatID.SRData, robot.FormatID);
        Assert.Equal(new Version(7, 0, 0, 0), robot.FormatVersionUsed);
        Assert.Equal(124u, robot.PackageSizeInByte);
        Assert.Equal(31234u, robot.SerialNumber);

        Assert.Null(interpreter.CreateDataSample(Packets.Target(0x05)));
    }

    [Fact]
    public void BytesWithoutKnownStartGiveNull()
    {
        Assert.Null(interpreter.CreateDataSample(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        Assert.Null(interpreter.CreateDataSample(new byte[] { 0x47, 0x42 }));
    }
}
