/*
 * Checks extension methods on several types. These cover subnet arithmetic on IPv4 addresses,
 * duplicate-string and parity checks, and a stream read that skips ahead and may restore the
 * position. It also covers version matching, range and parsing helpers, and the fixed channel ID
 * orderings of ChannelIDCollection.
 */
using System.Net;
using ADMAnet;
using Xunit;

namespace SelreBex.Tests;

public class ExtensionsTests
{
    [Fact]
    public void IPAddressExtensionsGiveBroadcastNetworkAndSameNetwork()
    {
        var ip = IPAddress.Parse("10.20.30.77");
        var subnet = IPAddress.Parse("255.255.255.0");

        Assert.Equal(IPAddress.Parse("10.20.30.255"), ip.GetBroadcastAddress(subnet));
        Assert.Equal(IPAddress.Parse("10.20.30.0"), ip.GetNetworkAddress(subnet));
        Assert.True(IPAddress.Parse("10.20.30.1").BelongToSameNetwork(ip, subnet));
        Assert.False(IPAddress.Parse("10.20.31.1").BelongToSameNetwork(ip, subnet));
        // An IPv6 mask gives null, not an exception.
        Assert.Null(ip.GetBroadcastAddress(IPAddress.IPv6Loopback));
    }

    [Fact]
    public void StringIntAndStreamExtensions()
    {
        Assert.True(new[] { "a", "b", "a" }.ContainsEqualStrings());
        Assert.False(new[] { "a", "b" }.ContainsEqualStrings());
        Assert.True(4.IsEven());
        // Negative odd numbers are not even.
        Assert.False((-3).IsEven());

        using var stream = new MemoryStream(new byte[] { 0, 1, 2, 3, 4, 5, 6 });
        stream.Position = 1;
        var buffer = new byte[4];
        // Traced: from position 1, skipping 2 lands on byte 3, so bytes 3, 4 and 5 fill the buffer
        // from index 1, and true puts the position back to 1.
        Assert.Equal(3, stream.Read(buffer, 1, 2, 3, true));
        Assert.Equal(new byte[] { 0, 3, 4, 5 }, buffer);
        Assert.Equal(1, stream.Position);
        // From position 1, skipping 4 lands on byte 5, where only 2 of the 3 requested bytes
        // remain; false leaves the position at the end, 7.
        Assert.Equal(2, stream.Read(buffer, 0, 4, 3, false));
        Assert.Equal(7, stream.Position);
    }

    [Fact]
    public void VersionExtensionsCompareFillAndParse()
    {
        var versions = new List<Version> { new(1, 0, 0, 0), new(1, 0, 1, 0), new(1, 0, 2, 0), new(1, 1, 0, 0) };

        Assert.Equal(new Version(1, 0, 2, 0), new Version(1, 0, 5, 0).EqualOrHighest(versions, VersionElement.Minor));
        Assert.Equal(new Version(1, 0, 1, 0), new Version(1, 0, 1, 0).EqualOrHighest(versions, VersionElement.Minor | VersionElement.Build));
        Assert.Null(new Version(1, 2, 0, 0).EqualOrHighest(versions, VersionElement.Minor));
        // Two-part versions match by the compared elements, so 1.1 matches 1.1.0.0.
        Assert.Equal(new Version(1, 1), new Version(1, 1, 0, 0).EqualOrHighest(new List<Version> { new(1, 0), new(1, 1) }, VersionElement.Minor));
        Assert.Equal(new Version(1, 2, 0, 0), new Version(1, 2, 7).EqualOrHighest(new List<Version> { new(1, 2, 0, 0), new(1, 2, 9, 0), new(1, 3, 0, 0) }, VersionElement.Minor));

        Assert.True(new Version(1, 5).InRange(new Version(1, 0), new Version(2, 0)));
        // The lower bound is excluded unless equalMinVersion is set, and a minimum above the
        // maximum throws ArgumentException.
        Assert.False(new Version(1, 0).InRange(new Version(1, 0), new Version(2, 0)));
        Assert.True(new Version(1, 0).InRange(new Version(1, 0), new Version(2, 0), equalMinVersion: true));
        Assert.Throws<ArgumentException>(() => new Version(1, 0).InRange(new Version(2, 0), new Version(1, 0)));

        // Missing build and revision become 0.
        Assert.Equal(new Version(1, 2, 0, 0), new Version(1, 2).FillWithZeros());
        // Bytes lie least significant first, so 4, 3, 2, 1 reads as 1.2.3.4.
        Assert.Equal(new Version(1, 2, 3, 4), new byte[] { 4, 3, 2, 1 }.Parse());

        Assert.True(new Version(2, 5, 0, 0).HigherOrEqual(new Version(2, 3, 0, 0), VersionElement.Major));
        Assert.True(new Version(2, 0, 0, 0).HigherOrEqual(new Version(1, 5, 0, 0), VersionElement.Build));
        Assert.False(new Version(1, 5, 0, 0).HigherOrEqual(new Version(2, 0, 0, 0), VersionElement.Build));
        // With Major, 3.5 fails against 2.3 although it is higher, while 2.5 passes.
        Assert.False(new Version(3, 5, 0, 0).HigherOrEqual(new Version(2, 3, 0, 0), VersionElement.Major));
    }

    [Fact]
    public void ChannelIDCollectionListsStatusFirstInOrder()
    {
        // The tests pin positions in the orderings, so moving an ID changes these indexes.
        Assert.Equal(new uint[] { 2100, 2101 }, ChannelIDCollection.LegacyMeasurementData.Take(2));
        Assert.Equal(3000u, ChannelIDCollection.LegacyMeasurementData[10]);
        Assert.Equal(new uint[] { 2529, 3000, 3001 }, ChannelIDCollection.AllMeasurementData.Skip(50).Take(3));
        Assert.Equal(new uint[] { 2603, 3000, 3002, 3004, 3001 }, ChannelIDCollection.LegacycyADMAPPMeasurementData.Skip(9).Take(5));
        Assert.Equal(3161u, ChannelIDCollection.LegacycyADMAPPMeasurementData[^1]);
    }
}
