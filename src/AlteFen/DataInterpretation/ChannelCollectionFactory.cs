/*
 * Turns the MeasurementData node of a format definition into a ChannelCollection. Each element
 * child is a package with PackageID and Name attributes and a Description. Each Channel child
 * becomes a ChannelBool or ChannelNumeric according to its DataType and is added to the
 * collection. After its channels, the package itself is added as a ChannelPackage listing their
 * IDs. One shared instance is reached through Instance, and every parse failure comes out as
 * XMLDefinitionInvalidException.
 */
using AlteFen.DataChannels;
using AlteFen.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AlteFen.DataInterpretation
{
    internal class ChannelCollectionFactory
    {
        private static ChannelCollectionFactory _instance;
        /// <summary>
        /// The single instance is created on first access and reused after that.
        /// </summary>
        internal static ChannelCollectionFactory Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ChannelCollectionFactory();

                return _instance;
            }
        }

        /// <summary>
        /// Matches unit strings from the XML exactly and case-sensitively. A string not listed
        /// here, such as "M", makes the dictionary lookup throw, and the whole collection is then
        /// rejected as invalid. An empty Unit element maps to Unit.none.
        /// </summary>
        private Dictionary<string, Unit> _unitMap = new Dictionary<string, Unit>
        {
            { "1/m", Unit.InvMeter },
            { "m-1", Unit.InvMeter },
            { "m", Unit.Meter },
            { "m/s", Unit.MeterPerSec },
            { "m/s²", Unit.MeterPerSec2 },
            { "m/s2", Unit.MeterPerSec2 },
            { "°", Unit.Deg },
            { "deg", Unit.Deg },
            { "°/s", Unit.DegPerSec },
            { "°/s2", Unit.DegPerSec2 },
            { "°C", Unit.DegCelcius },
            { "s", Unit.Sec },
            { "ms", Unit.mSec },
            { "µs", Unit.uSec },
            { "g", Unit.g },
            { "mBar", Unit.mBar },
            { "%", Unit.PerCent },
            { "week", Unit.Week },
            { "Ta", Unit.Ta },
            { "V", Unit.Volt },
            { "", Unit.none }
        };

        private ChannelCollectionFactory()
        {
        }

        /// <summary>
        /// A null node, a missing attribute (GetNamedItem returns null) or a missing child element
        /// all lead to XMLDefinitionInvalidException through the catch below.
        /// </summary>
        public ChannelCollection CreateChannelCollectionfromXML(XmlNode dataSpecification)
        {
            try
            {
                var channelCollection = new ChannelCollection();
                foreach (XmlNode packageNode in dataSpecification.ChildNodes)
                {
                    // Comments and whitespace between the packages are no packages.
                    if (packageNode.NodeType != XmlNodeType.Element)
                        continue;
                    // The value must be a non-negative decimal integer; otherwise uint.Parse
                    // throws.
                    uint packageID = uint.Parse(packageNode.Attributes.GetNamedItem("PackageID").Value);
                    if (packageID == 0)
                        continue; // 0 is package ID for general header

                    var name = packageNode.Attributes.GetNamedItem("Name").Value;
                    var description = packageNode.SelectSingleNode("Description").InnerText;
                    var channels = new List<Channel>();
                    Channel channel = null;
                    foreach (XmlNode channelNode in packageNode.ChildNodes)
                    {
                        // Only elements named Channel become channels. The package's Description
                        // and any other children are skipped.
                        if (channelNode.Name != "Channel")
                            continue;

                        var channelName = channelNode.Attributes.GetNamedItem("Name").Value;
                        var channelID = uint.Parse(channelNode.Attributes.GetNamedItem("ChannelID").Value);
                        var channelDescription = channelNode.SelectSingleNode("Description").InnerText;
                        // The DataType text may be a member name or a number.
                        var datatype = (DataType)Enum.Parse(typeof(DataType), channelNode.SelectSingleNode("DataType").InnerText);

                        switch (datatype)
                        {
                            case DataType.BOOL:
                                // Boolean channels need only a byte and bit position.
                                var byteOffset = Convert.ToUInt32(channelNode.SelectSingleNode("ByteOffset").InnerText);
                                var bitOffset = Convert.ToUInt32(channelNode.SelectSingleNode("BitOffset").InnerText);
                                channel = new ChannelBool(channelName, channelID, packageID, channelDescription, byteOffset, bitOffset);
                                break;
                            case DataType.INT:
                            case DataType.UINT:
                            case DataType.IEEEFloat:
                            // These four data types share the same numeric fields: range, scale,
                            // unit, position and bit length.
                            case DataType.ABDFloat:
                                // The XML holds decimal points, so these are read in the invariant
                                // culture, whatever the current one.
                                var min = Convert.ToDecimal(channelNode.SelectSingleNode("Min").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                var max =  Convert.ToDecimal(channelNode.SelectSingleNode("Max").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                var scale = Convert.ToDecimal(channelNode.SelectSingleNode("Scale").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                var unitXMLName = channelNode.SelectSingleNode("Unit").InnerText;
                                var byteOffsetNumeric = Convert.ToUInt32(channelNode.SelectSingleNode("ByteOffset").InnerText);
                                var bitOffsetNumeric = Convert.ToUInt32(channelNode.SelectSingleNode("BitOffset").InnerText);
                                var lengthBits = Convert.ToUInt32(channelNode.SelectSingleNode("LengthBits").InnerText);
                                // The unit is looked up from the Unit text, so an unknown unit
                                // string fails here.
                                channel = new ChannelNumeric(channelName, channelID, packageID, datatype, channelDescription,min, max, scale, this._unitMap[channelNode.SelectSingleNode("Unit").InnerText], byteOffsetNumeric, bitOffsetNumeric, lengthBits);
                                break;
                            default:
                                // Any DataType value that parses but is not one of the five
                                // handled above is rejected with this message.
                                throw new XMLDefinitionInvalidException("<DataType> invalid");
                        }

                        // Each channel goes into the package's list and into the collection
                        // itself.
                        channels.Add(channel);
                        channelCollection.AddChannel(channel);
                    }
                    // The package keeps only channel IDs, in XML order. A package without Channel
                    // elements gets an empty list.
                    var channlePackage = new ChannelPackage(name, packageID, description, channels.Select(o => o.ChannelID).ToList<uint>());
                    channelCollection.AddPackage(channlePackage);
                }
                return channelCollection;
            }
            catch(XMLDefinitionInvalidException ex)
            {
                throw ex;
            }
            catch
            {
                throw new XMLDefinitionInvalidException();
            }
        }
    }
}
