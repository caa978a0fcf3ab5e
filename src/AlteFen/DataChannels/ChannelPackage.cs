/*
 * Describes one package: a named group of channel IDs under its own package ID, copyable through
 * Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlteFen.DataChannels
{
    public class ChannelPackage : ICloneable
    {
        public string Name { get; } = string.Empty;
        public uint PackageID { get; }
        public string Description { get; }
        List<uint> _channelIDs = new List<uint>();

        public IEnumerable<uint> ChannelIDs { get; }

        internal ChannelPackage(string name, uint packageID, string description, List<uint> channelIDs)
        {
            this.Name = name;
            this.PackageID = packageID;
            this.Description = description;
            // The caller's list is stored as passed, so later changes to it show through
            // ChannelIDs. Clone gives the copy its own list through ToList.
            this.ChannelIDs = channelIDs;
        }
        public object Clone()
        {
            return new ChannelPackage(this.Name, this.PackageID, this.Description, this.ChannelIDs.ToList());
        }
    }
}
