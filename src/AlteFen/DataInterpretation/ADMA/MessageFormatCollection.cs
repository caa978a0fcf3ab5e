/*
 * Builds a registry of ADMA message format definitions, keyed first by format ID and then by
 * format version, and hands out clones of the stored samples. The constructor loads the
 * definitions embedded in the XMLResourcesADMA resources first and then any *.xml files in an
 * XMLDefinitions folder under the application base directory. Each text goes through
 * loadDefinition, which reads the header into a MessageFormatID and the MeasurementData node into
 * a ChannelCollection via ChannelCollectionFactory. External definitions may overwrite, so a file
 * can replace a built-in definition with the same ID and version. Lookups return DeepClone
 * results, so each caller gets its own sample object.
 */
using AlteFen.DataChannels;
using AlteFen.DataInterpretation.ADMA.XMLResources;
using AlteFen.Exceptions;
using AlteFen.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using static System.AppDomain;

namespace AlteFen.DataInterpretation.ADMA
{
    internal class MessageFormatCollection
    {
        /// <summary>
        /// The inner version keys are always four-part versions, because
        /// createMessageFormatIDfromXML fills unset parts with zeros.
        /// </summary>
        private Dictionary<FormatID, Dictionary<Version, ADMADataSample>> _measurementDataDefinitions = new Dictionary<FormatID, Dictionary<Version, ADMADataSample>>();
        public IEnumerable<FormatID> AvailableMessageFormats { get { return this._measurementDataDefinitions.Keys; } }

        public MessageFormatCollection()
        {
            // An XMLDefinitionInvalidException from loading keeps its message. Any other failure
            // becomes a message-less XMLDefinitionInvalidException. Errors in external files never
            // reach this point because loadExternalDefinitions skips them, so only embedded
            // definitions or folder access can make construction fail.
            try
            {
                loadInternalDefinitions();
                loadExternalDefinitions();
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

        /// <summary>
        /// The list comes straight from the dictionary keys and is not sorted. An unknown ID throws
        /// DataFormatUnknownException.
        /// </summary>
        public List<Version> GetAvailableVersions(FormatID formatID)
        {
            if (!this.AvailableMessageFormats.Contains(formatID))
                throw new DataFormatUnknownException(string.Format("Data Format {0} not available.", formatID));

            return this._measurementDataDefinitions[formatID].Keys.ToList();
        }

        /// <summary>
        /// Versions must match on all four parts. A caller asking for new Version(1, 2) has Build
        /// and Revision -1, so it will not find a stored 1.2.0.0.
        /// </summary>
        public ADMADataSample GetClonedMessageFormat(FormatID formatID, Version formatVersion)
        {
            if (!this.AvailableMessageFormats.Contains(formatID))
                throw new DataFormatUnknownException(string.Format("Data Format {0} not available.", formatID));

            if (!this._measurementDataDefinitions[formatID].Keys.Contains(formatVersion))
                throw new DataFormatUnknownException(string.Format("Data Format {0} available. Data Format Version {1} not available.", formatID, formatVersion));

            return this._measurementDataDefinitions[formatID][formatVersion].DeepClone();
        }

        private void loadInternalDefinitions()
        {
            // These arguments read the invariant-culture resource set, create it if needed and
            // skip parent fallback. Each entry's value is taken as the XML text.
            var resources = XMLResourcesADMA.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            foreach (DictionaryEntry xmlDefinition in resources)
            {
                this.loadDefinition(xmlDefinition.Value.ToString(), DefinitionSource.Internal);
            }
        }

        private void loadExternalDefinitions()
        {
            // A missing folder, or one with no .xml files, just means there are no external
            // definitions.
            var dirinfo = new System.IO.DirectoryInfo(String.Format("{0}XMLDefinitions\\", System.AppDomain.CurrentDomain.BaseDirectory));
            if (!dirinfo.Exists)
                return;

            var fileInfos = dirinfo.GetFiles("*.xml");
            if (fileInfos.Length <= 0)
                return;

            var filePaths = fileInfos.Select(x => x.FullName);

            foreach (string filePath in filePaths)
            {
                // A file that cannot be read or parsed is skipped, and the remaining files still
                // load.
                try
                {
                    this.loadDefinition(File.ReadAllText(filePath), DefinitionSource.External);
                }
                catch
                {
                    continue;
                }
            }
        }

        private void loadDefinition(string xmlDefinition, DefinitionSource source)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, the document cannot pull in external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlDefinition);
                // The second top-level node is taken as the root, on the assumption that the first
                // is the XML declaration. A text whose node at that position is not named
                // MessageFormatDefinition is silently ignored.
                var rootNodeName = xmlDoc.ChildNodes.Item(1).Name;

                if (rootNodeName == "MessageFormatDefinition")
                {
                    var messageFormatID = createMessageFormatIDfromXML(xmlDoc.SelectSingleNode("MessageFormatDefinition/FormatHeader"));
                    var packageCollection = ChannelCollectionFactory.Instance.CreateChannelCollectionfromXML(xmlDoc.SelectSingleNode("MessageFormatDefinition/MeasurementData"));
                    // Only external definitions may overwrite. A second embedded definition with
                    // the same ID and version returns false and aborts loading.
                    var add = addMeasurementDataDefinition(new ADMADataSample(messageFormatID, packageCollection), (source == DefinitionSource.External));
                    if (add == false)
                        throw new XMLDefinitionInvalidException(string.Format("Measurement Data Definition FormatID: {0} Format Version {1} already exists.", messageFormatID.FormatID, messageFormatID.FormatVersion));
                }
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

        /// <summary>
        /// The method returns true when it adds a new format ID, adds a new version under a known
        /// ID, or replaces an existing version when overwriting is allowed. It returns false only
        /// for a duplicate that may not be overwritten.
        /// </summary>
        private bool addMeasurementDataDefinition(ADMADataSample dataSampleDefinition, bool overwriteExistingDefinition)
        {
            if (!this._measurementDataDefinitions.ContainsKey(dataSampleDefinition.FormatID))
            {
                this._measurementDataDefinitions.Add(dataSampleDefinition.FormatID, new Dictionary<Version, ADMADataSample> { { dataSampleDefinition.FormatVersionUsed, dataSampleDefinition } });
                return true;
            }
            else if (!this._measurementDataDefinitions[dataSampleDefinition.FormatID].ContainsKey(dataSampleDefinition.FormatVersionUsed))
            {
                this._measurementDataDefinitions[dataSampleDefinition.FormatID].Add(dataSampleDefinition.FormatVersionUsed, dataSampleDefinition);
                return true;
            }
            else if (overwriteExistingDefinition)
            {
                this._measurementDataDefinitions[dataSampleDefinition.FormatID].Remove(dataSampleDefinition.FormatVersionUsed);
                this._measurementDataDefinitions[dataSampleDefinition.FormatID].Add(dataSampleDefinition.FormatVersionUsed, dataSampleDefinition);
                return true;
            }

            return false;
        }

        private MessageFormatID createMessageFormatIDfromXML(XmlNode headerDefinition)
        {
            MessageFormatID messageFormatID = null;
            try
            {
                // Enum.Parse accepts either a member name or a number here.
                var selreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), headerDefinition.SelectSingleNode("SelreBexID").InnerText);
                // The FormatID text is read as hexadecimal and then parsed as a decimal number
                // string. For example, "1A" becomes 26, which Enum.Parse accepts even if no
                // FormatID member has that value.
                var formatID = (FormatID)Enum.Parse(typeof(FormatID), Convert.ToInt32(headerDefinition.SelectSingleNode("FormatID").InnerText, 16).ToString());
                // A header version of "1.2" is stored as 1.2.0.0.
                var formatVersion = new Version(headerDefinition.SelectSingleNode("FormatVersion").InnerText).FillWithZeros();
                messageFormatID = new MessageFormatID(selreBexID, formatID, formatVersion);
            }
            catch
            {
                // A missing header node or an unparsable value ends up here.
                throw new XMLDefinitionInvalidException("Header definition is invalid");
            }

            return messageFormatID;
        }
    }
}
