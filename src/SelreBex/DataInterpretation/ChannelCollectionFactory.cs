/*
 * Builds a ChannelCollection from an XML node whose element children are packages, each holding
 * Channel elements. For each package with a nonzero PackageID, it reads the package's name and
 * description. It then turns every Channel child into a ChannelBool or ChannelNumeric according to
 * its DataType and adds each to the collection. Finally it records a ChannelPackage listing the
 * IDs of those channels. The single instance, reached through Instance, also owns the map from
 * unit text to Unit. Any parsing failure ends the build with XMLDefinitionInvalidException, and no
 * partial collection is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SelreBex.DataInterpretation
{
    /// <summary>
    /// Factory pattern, support ChannelCollection.CreateChannelCollectionfromXML()
    /// </summary>
    ///
    internal class ChannelCollectionFactory
    {
        #region Variables

        /// <summary>
        /// Created on the first read of Instance and reused for every later read.
        /// </summary>
        private static ChannelCollectionFactory _instance;
        /// <summary>
        /// Unit text must match a key exactly, including case. Several spellings map to one Unit,
        /// for example "m/s²" and "m/s2". An empty Unit element maps to Unit.none, and unlisted
        /// text makes the lookup throw.
        /// </summary>
        private Dictionary<String, Unit> _unitMap = new Dictionary<string, Unit>()
                                                            {
                                                                {"1/m", Unit.InvMeter },
                                                                {"m", Unit.Meter },
                                                                 {"m-1", Unit.InvMeter },
                                                                {"m/s", Unit.MeterPerSec },
                                                                 {"m/s²", Unit.MeterPerSec2 },
                                                                 {"m/s2", Unit.MeterPerSec2 },
                                                                {"°", Unit.Deg },
                                                                 {"deg", Unit.Deg },
                                                                 {"°/s", Unit.DegPerSec },
                                                                 {"°/s2", Unit.DegPerSec2 },
                                                                 {"°C", Unit.DegCelcius },
                                                                 {"s", Unit.Sec },
                                                                {"ms", Unit.mSec },
                                                                {"µs", Unit.uSec },
                                                                {"g", Unit.g },
                                                                {"mBar", Unit.mBar },
                                                                {"%", Unit.PerCent },
                                                                {"week", Unit.Week },
                                                                {"Ta", Unit.Ta },
                                                                {"V", Unit.Volt },
                                                                {"", Unit.none }
        };

        #endregion

        #region Methods

        #region Singleton
        internal static ChannelCollectionFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChannelCollectionFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so the only way to obtain the factory is through Instance.
        /// </summary>
        private ChannelCollectionFactory() { }

        /// <summary>
        /// Creates a channel collection from the content of a XML data specification
        /// </summary>
        /// <param name="dataSpecification">
        /// xml string having the format specified in setDataSpecification
        /// </param>
        public ChannelCollection CreateChannelCollectionfromXML(XmlNode dataSpecification)
        {
            try
            {
                ChannelCollection cc = new ChannelCollection();
                // Child order fixes the order in which channels and packages are added.
                foreach (XmlNode package in dataSpecification.ChildNodes)
                {
                    // Comments and whitespace between the packages are no packages.
                    if (package.NodeType != XmlNodeType.Element)
                        continue;
                    // Every package element must carry a PackageID attribute, otherwise this throws
                    // and the whole definition is rejected. Packages with ID 0 are skipped entirely,
                    // including their channels.
                    uint packageID = uint.Parse(package.Attributes.GetNamedItem("PackageID").Value);
                    if (packageID != 0)
                    {
                        // Both the Name attribute and a Description child are required. If either
                        // is missing, a null is dereferenced and the generic exception path
                        // rejects the definition.
                        String packageName = package.Attributes.GetNamedItem("Name").Value;
                        String pDescription = package.SelectSingleNode("Description").InnerText;
                        List<Channel> cl = new List<Channel>();
                        Channel? channel = null;
                        foreach (XmlNode channelElement in package.ChildNodes)
                        {
                            // Only children named exactly "Channel" become channels. The package's
                            // Description and any text or comment nodes are passed over.
                            if (channelElement.Name == "Channel")
                            {
                                String channelName = channelElement.Attributes.GetNamedItem("Name").Value;
                                // uint.Parse rejects negative, fractional or empty IDs, which ends
                                // the build.
                                uint cID = uint.Parse(channelElement.Attributes.GetNamedItem("ChannelID").Value);
                                String cDescription = channelElement.SelectSingleNode("Description").InnerText;
                                uint cDecimalPlaces = Convert.ToUInt32(channelElement.SelectSingleNode("DecimalPlaces").InnerText);
                                uint cPreDecimalPlaces = Convert.ToUInt32(channelElement.SelectSingleNode("PreDecimalPlaces").InnerText);
                                // Enum.Parse needs the member name in matching case. A purely
                                // numeric text also parses, and an undefined number then reaches
                                // the default branch.
                                DataType dt = (DataType)Enum.Parse(typeof(DataType), channelElement.SelectSingleNode("DataType").InnerText);

                                switch (dt)
                                {
                                    case DataType.BOOL:
                                        // Bool channels read only the two offsets. Min, Max, Scale
                                        // and Unit are not read for them, and ChannelBool sets
                                        // Unit.Bit itself.
                                        uint cBoolByteOffset = Convert.ToUInt32(channelElement.SelectSingleNode("ByteOffset").InnerText);
                                        uint cBoolBitOffset = Convert.ToUInt32(channelElement.SelectSingleNode("BitOffset").InnerText);
                                        channel = new ChannelBool( channelName,
                                                                    cID,
                                                                    packageID,
                                                                    cDecimalPlaces,
                                                                    cPreDecimalPlaces,
                                                                    cDescription,
                                                                    cBoolByteOffset,
                                                                    cBoolBitOffset
                                                                  );
                                        break;
                                    case DataType.INT:
                                    case DataType.UINT:
                                    case DataType.IEEEFloat:
                                    case DataType.DOUBLE:
                                    case DataType.GSFloat:
                                        // Invariant culture makes "0.5" parse the same on every
                                        // machine locale. A missing Min, Max or Scale element ends
                                        // the build.
                                        decimal cMin = Convert.ToDecimal(channelElement.SelectSingleNode("Min").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        decimal cMax = Convert.ToDecimal(channelElement.SelectSingleNode("Max").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        decimal cScale = Convert.ToDecimal(channelElement.SelectSingleNode("Scale").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        uint cNumericByteOffset = Convert.ToUInt32(channelElement.SelectSingleNode("ByteOffset").InnerText);
                                        uint cNumericBitOffset = Convert.ToUInt32(channelElement.SelectSingleNode("BitOffset").InnerText);
                                        uint cLengthBits = Convert.ToUInt32(channelElement.SelectSingleNode("LengthBits").InnerText);
                                        String cUnitstag = channelElement.SelectSingleNode("Unit").InnerText;
                                        // Unit text not present in _unitMap throws
                                        // KeyNotFoundException here, which becomes
                                        // XMLDefinitionInvalidException.
                                        Unit cUnit = _unitMap[cUnitstag];
                                        channel = new ChannelNumeric(  channelName,
                                                                        cID,
                                                                        packageID,
                                                                        dt,
                                                                        cDecimalPlaces,
                                                                        cPreDecimalPlaces,
                                                                        cDescription,
                                                                        cMin,
                                                                        cMax,
                                                                        cScale,
                                                                        cUnit,
                                                                        cNumericByteOffset,
                                                                        cNumericBitOffset,
                                                                        cLengthBits
                                                                      );
                                        break;
                                    default:
                                        // A DataType that parsed but is none of the six listed
                                        // cases fails here with this specific message.
                                        throw new XMLDefinitionInvalidException("<DataType> invalid");
                                }
                                // cl collects this package's channels for the ChannelPackage.
                                // AddChannel checks ID uniqueness across all packages, not just
                                // this one.
                                cl.Add(channel);
                                cc.AddChannel(channel);

                            }
                        }

                        // The package's ID list follows the order of the Channel elements.
                        ChannelPackage cp = new ChannelPackage(packageName, 
                            packageID, 
                            pDescription,                              
                            cl.Select( o => o.ChannelID ).ToList() );
                    
                        // A second package with the same ID throws here.
                        cc.AddPackage(cp);
                  }
                }
                return cc;
            }
            catch (XMLDefinitionInvalidException e)
            {
                // Definition errors raised inside, such as duplicate IDs or an invalid DataType,
                // reach the caller with their message intact.
                throw e;
            }
            catch (Exception)
            {
                // Every other failure, such as a format error, a missing node or an unknown unit,
                // becomes a generic XMLDefinitionInvalidException without the original exception
                // attached.
                throw new XMLDefinitionInvalidException();
            }
        }
        #endregion
        #endregion
    }
}
