/*
 * Builds byte arrays laid out as GBIN, GRnD, add-on delta and target packets, which the tests join
 * into files or pass to the readers. Each builder fills a zeroed buffer at fixed offsets, writing
 * multi-byte fields little-endian through `BinaryPrimitives` and version fields through
 * `writeVersion`. Parameters allow the fields the tests compare, such as the time, the serial
 * numbers and the versions, to be changed.
 */
using System.Buffers.Binary;
using System.Text;

namespace SelreBex.Tests;

/// <summary>
/// Builds packets in the layouts of the shipped definitions and header structs.
/// </summary>
internal static class Packets
{
    /// <summary>
    /// 84 header bytes plus 36 data bytes.
    /// </summary>
    public const uint GBINPackageSize = 120;

    /// <summary>
    /// A GBIN ADMAnet packet: 84 header bytes, then the ADMAnet data.
    /// </summary>
    public static byte[] GBIN(string headerVersion = "1.0.2.0", string formatVersion = "1.0.0.0",
        uint serialNumber = 21345, uint insTimeMsec = 3_600_000, short accelerationXRaw = 2500)
    {
        // The buffer starts zeroed, so every offset that is not written below stays 0.
        var packet = new byte[GBINPackageSize];
        Encoding.ASCII.GetBytes("GBIN").CopyTo(packet, 0);
        writeVersion(packet, 4, headerVersion);
        writeUInt32(packet, 8, (uint)FormatID.ADMAnet);
        writeVersion(packet, 12, formatVersion);
        if (headerVersion == "1.0.2.0")
        {
            writeUInt32(packet, 16, GBINPackageSize - 84);
        }
        writeUInt32(packet, 20, serialNumber);
        // The remaining fixed header values fill the fields from offset 24 up to the end of the
        // header at 84.
        Encoding.ASCII.GetBytes("Test car").CopyTo(packet, 24);
        writeUInt32(packet, 56, 17);
        writeVersion(packet, 64, "2.3.4.5");
        writeUInt32(packet, 68, 4096);
        writeUInt32(packet, 72, 128);
        writeUInt32(packet, 76, 4);
        new byte[] { 1, 2, 3, 4 }.CopyTo(packet, 80);

        // The ADMAnet data starts at offset 84, right after the header.
        packet[84] = 0b10;
        BinaryPrimitives.WriteInt16LittleEndian(packet.AsSpan(86), accelerationXRaw);
        BinaryPrimitives.WriteInt16LittleEndian(packet.AsSpan(88), -1250);
        BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(90), 2000);
        BinaryPrimitives.WriteSingleLittleEndian(packet.AsSpan(92), 21.5f);
        BinaryPrimitives.WriteDoubleLittleEndian(packet.AsSpan(96), 48.5);
        BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(104), 1500);
        BinaryPrimitives.WriteSingleLittleEndian(packet.AsSpan(108), 250f);
        // `insTimeMsec` lies at offset 112, which is byte 28 of the data. The readers return it as
        // channel 3196.
        writeUInt32(packet, 112, insTimeMsec);
        BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(116), 2200);
        packet[118] = 18;
        return packet;
    }

    /// <summary>
    /// A GRnD debug packet: the 56-byte static header, the two counts, then the values.
    /// </summary>
    public static byte[] GRnD(uint[] uintValues, float[] floatValues)
    {
        // Size is 56 static bytes, two 4-byte counts, then 4 bytes per value. For example, two
        // uints and one float give 56 + 8 + 12 = 76 bytes.
        var packet = new byte[56 + 8 + 4 * (uintValues.Length + floatValues.Length)];
        Encoding.ASCII.GetBytes("GRnD").CopyTo(packet, 0);
        writeVersion(packet, 4, "1.0.2.0");
        writeUInt32(packet, 8, (uint)FormatID.ADMADebug);
        writeVersion(packet, 12, "1.0.0.0");
        writeUInt32(packet, 56, (uint)uintValues.Length);
        writeUInt32(packet, 60, (uint)floatValues.Length);
        // All uint values come first, then all float values, packed from offset 64 with no gaps.
        var offset = 64;
        foreach (var value in uintValues) { writeUInt32(packet, offset, value); offset += 4; }
        foreach (var value in floatValues) { BinaryPrimitives.WriteSingleLittleEndian(packet.AsSpan(offset), value); offset += 4; }
        return packet;
    }

    /// <summary>
    /// An add-on delta packet of version 7.0 (40 bytes) or 7.1 (44 bytes, with the target serial
    /// number).
    /// </summary>
    public static byte[] Delta(bool version71 = false, int distanceLongitudinalRaw = 12345, uint targetSerialNumber = 0)
    {
        // Version 7.1 adds the 4-byte target serial number at offset 40, so it is 44 bytes long
        // instead of 40.
        var packet = new byte[version71 ? 44 : 40];
        new byte[] { 0xC0, 0xB5, 0x3E, 0x70 }.CopyTo(packet, 0);
        // The version byte at offset 26 is 71 for version 7.1 and 7 for version 7.0.
        packet[26] = (byte)(version71 ? 71 : 7);
        BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(28), distanceLongitudinalRaw);
        BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(32), -2500);
        BinaryPrimitives.WriteInt16LittleEndian(packet.AsSpan(36), 150);
        packet[38] = 1;
        if (version71)
        {
            writeUInt32(packet, 40, targetSerialNumber);
        }
        return packet;
    }

    /// <summary>
    /// A target packet; the low nibble of byte 100 gives the version (3: 6.0, 4: 7.0).
    /// </summary>
    public static byte[] Target(byte versionByte = 0x14, uint serialNumber = 31234, uint gpsTimeSinceMidnight = 45_296_789)
    {
        // Only a low nibble of 4 gives 124 bytes: the default 0x14 does, while 0x13 or any other
        // value gives 120.
        var packet = new byte[(versionByte & 0x0F) == 4 ? 124 : 120];
        // Shares the first three bytes with the delta packet and differs in the fourth byte (0x00
        // against 0x70).
        new byte[] { 0xC0, 0xB5, 0x3E, 0x00 }.CopyTo(packet, 0);
        packet[100] = versionByte;
        writeUInt32(packet, 104, gpsTimeSinceMidnight);
        writeUInt32(packet, 108, serialNumber);
        BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(112), 5000);
        BinaryPrimitives.WriteInt16LittleEndian(packet.AsSpan(116), -300);
        return packet;
    }

    private static void writeUInt32(byte[] packet, int offset, uint value)
        => BinaryPrimitives.WriteUInt32LittleEndian(packet.AsSpan(offset), value);

    /// <summary>
    /// Versions lie least significant element first.
    /// </summary>
    private static void writeVersion(byte[] packet, int offset, string version)
    {
        var v = new Version(version);
        new byte[] { (byte)v.Revision, (byte)v.Build, (byte)v.Minor, (byte)v.Major }.CopyTo(packet, offset);
    }
}
