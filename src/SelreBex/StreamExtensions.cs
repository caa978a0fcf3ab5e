using System.IO;

namespace SelreBex;

public static class StreamExtensions
{
    /// <summary>
    /// Reads the given count from a specified stream position.
    /// </summary>
    public static int Read(this Stream data, byte[] buffer, int offsetBuffer, int offsetStream, int count, bool resetPosition)
    {
        int readBytes = 0;
        // The seek is relative to the current position, not absolute; the stream must support
        // seeking.
        data.Seek(offsetStream, SeekOrigin.Current);
        readBytes = data.Read(buffer, offsetBuffer, count);
        if (resetPosition)
            data.Seek(-(offsetStream + readBytes), SeekOrigin.Current);
        return readBytes;
    }
}
