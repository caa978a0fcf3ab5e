/*
 * Sample type for GNSS messages; it adds nothing to DataSample's channel queries.
 */
using AlteFen.DataChannels;

namespace AlteFen.DataInterpretation.GNSS
{
    public class GNSSDataSample : DataSample
    {
        public GNSSDataSample(ChannelCollection channelCollection) : base(channelCollection)
        {
        }
    }
}
