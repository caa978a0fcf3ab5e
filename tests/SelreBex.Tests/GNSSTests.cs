/*
 * Tests the parsing of GNSS binary headers and the interpreter that cuts received byte chunks into
 * GNSS messages. `message` builds a 42-byte message, and the tests feed such messages split across
 * chunks, with junk before them and stray bytes after them. They then check the number of queued
 * samples, which chunk's timestamp each sample carries, and, through reflection, the interpreter's
 * private list of timestamp ranges.
 */
using System.Buffers.Binary;
using System.Reflection;
using SelreBex.DataInterpretation;
using SelreBex.DataInterpretation.GNSS;
using SelreBex.DataInterpretation.GNSS.Header;
using Xunit;

namespace SelreBex.Tests;

public class GNSSTests
{
    /// <summary>
    /// A 42-byte message: 28-byte header, 10 message bytes, 4 CRC bytes.
    /// </summary>
    private static byte[] message(ushort messageID, int milliseconds = 123456)
    {
        // 42 bytes in total: a 28-byte header, 10 message bytes and 4 CRC bytes.
        var data = new byte[42];
        // Three sync bytes, then the header length 28 at offset 3.
        new byte[] { 0xAA, 0x44, 0x12, 28 }.CopyTo(data, 0);
        BinaryPrimitives.WriteUInt16LittleEndian(data.AsSpan(4), messageID);
        BinaryPrimitives.WriteUInt16LittleEndian(data.AsSpan(8), 10);
        BinaryPrimitives.WriteUInt16LittleEndian(data.AsSpan(14), 2200);
        BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(16), milliseconds);
        // The first message byte takes the ID's low byte, so messages with different IDs also
        // differ in their data.
        data[28] = (byte)messageID;
        return data;
    }

    [Fact]
    public void HeaderIsReadFrom28Bytes()
    {
        // `[..28]` hands over just the header bytes.
        var header = new GNSSBINHeader(message(42)[..28]);

        // The three sync bytes come back as hyphenated hex text.
        Assert.Equal("AA-44-12", header.GNSS_Sync);
        Assert.Equal(28, header.HeaderLength);
        Assert.Equal((NMEAMessageID)42, header.MessageID);
        Assert.Equal(10, header.MessageLength);
        Assert.Equal(2200, header.GNSSWeek);
        Assert.Equal(123456L, header.GNSSMS);

        var noSync = message(42)[..28];
        // One wrong sync byte makes the header unreadable, which shows as `MessageID` `NONE`.
        noSync[1] = 0x45;
        Assert.Equal(NMEAMessageID.NONE, new GNSSBINHeader(noSync).MessageID);
        // 27 bytes, one short of a header, also give `NONE`.
        Assert.Equal(NMEAMessageID.NONE, new GNSSBINHeader(message(42)[..27]).MessageID);
    }

    [Fact]
    public void ChunksAreSplitIntoSamplesWithTheTimestampOfTheirChunk()
    {
        var interpreter = new GNSSBINDataInterpreter();
        var first = new DateTime(2026, 1, 1, 10, 0, 0);
        var second = first.AddSeconds(1);
        var messageA = message(42, 1000);
        var messageB = message(43, 2000);

        // Three junk bytes and only the first 20 of the 42 bytes of A: no message is complete yet,
        // so nothing is queued.
        interpreter.CreateMultiDataSample(new ReceivedData(first, new byte[] { 1, 2, 3 }.Concat(messageA[..20]).ToArray()));
        Assert.Equal(0, interpreter.CountAvailableDataSample);
        // The last 22 bytes of A complete it, and B follows whole. The trailing lone 0xAA, a first
        // sync byte, yields no sample.
        interpreter.CreateMultiDataSample(new ReceivedData(second, messageA[20..].Concat(messageB).Append((byte)0xAA).ToArray()));

        Assert.Equal(2, interpreter.CountAvailableDataSample);
        var sampleA = interpreter.DequeDataSample();
        Assert.Equal((NMEAMessageID)42, sampleA.GNSSHeader.MessageID);
        Assert.Equal(1000L, sampleA.GNSSHeader.GNSSMS);
        Assert.Equal(messageA, sampleA.RawData.ReceivedBytes);
        // A carries the timestamp of the chunk in which it began, even though it was completed by
        // the second chunk.
        Assert.Equal(first, sampleA.RawData.TimeStamp);
        var sampleB = interpreter.DequeDataSample();
        Assert.Equal((NMEAMessageID)43, sampleB.GNSSHeader.MessageID);
        Assert.Equal(second, sampleB.RawData.TimeStamp);
    }

    [Fact]
    public void MessageFollowedByFewBytesIsQueuedOnce()
    {
        var interpreter = new GNSSBINDataInterpreter();

        // A message followed by two zero bytes, then a chunk of three more zero bytes.
        interpreter.CreateMultiDataSample(new ReceivedData(message(42).Concat(new byte[] { 0, 0 }).ToArray()));
        interpreter.CreateMultiDataSample(new ReceivedData(new byte[] { 0, 0, 0 }));

        // The zero bytes left over after the message must not cause it to be queued a second time.
        Assert.Equal(1, interpreter.CountAvailableDataSample);

        var endsOnBuffer = new GNSSBINDataInterpreter();
        // A message that ends exactly at the end of its chunk is queued at once, without waiting
        // for the next chunk.
        endsOnBuffer.CreateMultiDataSample(new ReceivedData(message(42)));
        Assert.Equal(1, endsOnBuffer.CountAvailableDataSample);
        endsOnBuffer.CreateMultiDataSample(new ReceivedData(message(43)));
        Assert.Equal(2, endsOnBuffer.CountAvailableDataSample);
    }

    [Fact]
    public void TimestampRangesOfDroppedBytesAreRemoved()
    {
        var interpreter = new GNSSBINDataInterpreter();
        // Reads the private field `_timeStampCollection` of the base class by name, so renaming
        // that field breaks this test.
        var ranges = typeof(DataInterpreter<GNSSDataSample>).GetField("_timeStampCollection", BindingFlags.NonPublic | BindingFlags.Instance)!;

        for (int i = 0; i < 5; i++)
        {
            interpreter.CreateMultiDataSample(new ReceivedData(message(42).Concat(new byte[] { 0, 0 }).ToArray()));
        }

        Assert.Equal(5, interpreter.CountAvailableDataSample);
        // After five chunks only one range remains, so ranges covering bytes that were already
        // consumed or dropped do not pile up.
        Assert.Single((List<TimeStampRange>)ranges.GetValue(interpreter)!);
    }
}
