/*
 * Checks that exactly one existing file is given, then reads blocks until an empty one arrives and
 * prints every collection and its samples. It returns 1 for bad arguments or a file the reader
 * does not recognise, and 0 otherwise.
 */
using SelreBex;
using SelreBex.DataIO.FileIO.ADMA;

// Prints a .gsdb recording block by block: each collection's format, version and sample count,
// its channel names and units, and the values of its samples.
if (args.Length != 1 || !File.Exists(args[0]))
{
    Console.Error.WriteLine("Usage: ReadAdmaFile <path of an existing .gsdb file>");
    return 1;
}

try
{
    using var reader = new ADMABlockFileReader(args[0]);
    var blockNumber = 0;
    // A block of length zero ends the loop.
    for (var block = reader.GetNextBlock(); block.Length > 0; block = reader.GetNextBlock())
    {
        Console.WriteLine($"Block {++blockNumber}");
        foreach (var collection in block)
        {
            var target = collection.TargetSN != 0 ? $", target {collection.TargetSN}" : string.Empty;
            Console.WriteLine($"  {AdmaToolBox.FormatIDToString(collection.FormatID)} {collection.FormatVersion}{target}: {collection.Count} samples");
            Console.WriteLine("    " + string.Join(", ", collection.GetChannelNames().Zip(collection.GetUnitNames(), (name, unit) => $"{name} [{unit}]")));
            foreach (var sample in collection.GetDataSamples())
            {
                // GetValuesString ends each value with a comma, the last one included, so trailing
                // commas are trimmed.
                Console.WriteLine("    " + sample.GetValuesString().TrimEnd(','));
            }
        }
    }
    return 0;
}
catch (FileFormatUnknownException)
{
    Console.Error.WriteLine("ReadAdmaFile reads .gsdb files only.");
    return 1;
}
