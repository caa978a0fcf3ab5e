using System.Net;

namespace SelreBex;

public static class IPAddressExtensions
{
    /// <summary>
    /// Returns the broadcast address
    /// </summary>
    public static IPAddress GetBroadcastAddress(this IPAddress ip, IPAddress subnet)
    {
        byte[] ipBytes = ip.GetAddressBytes();
        byte[] subnetBytes = subnet.GetAddressBytes();

        // IPv4 and IPv6 mixed together give null rather than an exception.
        if (ipBytes.Length != subnetBytes.Length)
            return null;

        byte[] broadcastBytes = new byte[ipBytes.Length];
        for (int i = 0; i < broadcastBytes.Length; i++)
        {
            broadcastBytes[i] = (byte)(ipBytes[i] | (subnetBytes[i] ^ 255));
        }
        return new IPAddress(broadcastBytes);
    }

    /// <summary>
    /// Returns the network addrsss
    /// </summary>
    public static IPAddress GetNetworkAddress(this IPAddress ip, IPAddress subnet)
    {
        byte[] ipBytes = ip.GetAddressBytes();
        byte[] subnetBytes = subnet.GetAddressBytes();

        if (ipBytes.Length != subnetBytes.Length)
            return null;

        byte[] broadcastBytes = new byte[ipBytes.Length];
        for (int i = 0; i < broadcastBytes.Length; i++)
        {
            broadcastBytes[i] = (byte)(ipBytes[i] & subnetBytes[i]);
        }
        return new IPAddress(broadcastBytes);
    }

    /// <summary>
    /// Determines if two ip addresses are from the same network
    /// </summary>
    public static bool BelongToSameNetwork(this IPAddress ip2, IPAddress ip, IPAddress subnet)
    {
        var a = ip.GetNetworkAddress(subnet);
        var b = ip2.GetNetworkAddress(subnet);

        // False if ip and subnet differ in address family, because the call above returns null.
        return a != null && a.Equals(b);
    }
}
