using System;
using System.Collections.Generic;
using System.Linq;
namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Relates a group of Channels stemming from the DBC definition to a data package defined by the DBC.
    /// </summary>
    public class ChannelPackage:  ICloneable
    {
        /// <summary>
        /// Unused: ChannelIDs is assigned from the constructor argument instead.
        /// </summary>
        private List<uint> _channelIDs = new List<uint>();

        /// <summary>
        /// Name of the package as specified in DBC definition
        /// </summary>
        public string Name { get; } = String.Empty;
        /// <summary>
        /// Package ID of the package as specified in DBC definition
        /// </summary>
        public uint PackageID { get; }

        /// <summary>
        /// Description of the package as specified in DBC definition
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Holds the caller's list reference; Clone copies it with ToList so the copies do not
        /// share it.
        /// </summary>
        public IEnumerable<uint> ChannelIDs { get; }

        internal ChannelPackage(string name, uint packageID, string description, List<uint> channelIDs)
        {
            Name = name;
            PackageID = packageID;
            Description = description;
            // Stores the list itself, so the factory's list and the package share one instance.
            ChannelIDs = channelIDs;
        }
        #region Clone
        /// <summary>
        /// Creates deep copy of this instance
        /// </summary>
        public object Clone()
        {
            return new ChannelPackage(
                this.Name.Clone() as string,
                this.PackageID,
                this.Description.Clone() as string,
                this.ChannelIDs.ToList()
            );
        }
        #endregion
    }
}
