/*
 * Holds the message format definitions, keyed by format ID and then by version; it is built once
 * when the collection is created and only read afterwards. Definitions come first from embedded
 * XML resources and then from .xml files in an XMLDefinitions folder under the application base
 * directory, and an external definition replaces an internal one with the same ID and version.
 * Definitions that fail to parse are skipped one by one, while any other loading error surfaces as
 * XMLDefinitionInvalidException. Lookups throw DataFormatUnknownException for an unknown ID or
 * version and hand out deep clones rather than stored instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace SelreBex.DataInterpretation.ADMA
{
    /// <summary>
    /// This class represents a Collection of available ADMADataSamples.
    /// It is fixed in it's contents and can only be changed during
    /// instantiation.
    /// </summary>
    internal class MessageFormatCollection
    {
        /// <summary>
        /// Live view of the outer dictionary's keys, so it reflects the loaded definitions without
        /// copying them.
        /// </summary>
        public IEnumerable<FormatID> AvailableMessageFormats { get { return _measurementDataDefinitions.Keys; } }

        /// <summary>
        /// Contains the ADMA DataSample Definitions.
        /// Accessible by FormatID and DataSample Version.
        /// Key1 = FormatID
        /// Key2 = Version
        /// </summary>
        private Dictionary<FormatID, Dictionary<Version, ADMADataSample>> _measurementDataDefinitions
            = new Dictionary<FormatID, Dictionary<Version, ADMADataSample>>();

        #region ctor

        /// <summary>
        /// The MessageFormatCollection will be filled with internal definitions.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public MessageFormatCollection()
        {
            try
            {
                // Order matters: internal definitions are added first so that the external ones,
                // loaded with overwriting enabled, can replace them.
                loadInternalDefinitions();
                loadExternalDefinitions();
            }
            catch (XMLDefinitionInvalidException) { throw; }
            catch { throw new XMLDefinitionInvalidException(); }
        }

        #endregion ctor

        #region public members

        public bool ContainsDataFormat(FormatID formatID)
        {
            return this._measurementDataDefinitions.ContainsKey(formatID);
        }

        public List<Version> GetAvailableVersions(FormatID formatID)
        {
            if (!AvailableMessageFormats.Contains(formatID))
            {
                throw new DataFormatUnknownException($"Data Format {formatID} not available.");
            }

            // Returns a new list, so callers can change it without touching the stored keys.
            return _measurementDataDefinitions[formatID].Keys.ToList();
        }

        public ADMADataSample GetClonedMessageFormat(FormatID formatID, Version formatVersion)
        {
            if (!AvailableMessageFormats.Contains(formatID))
            {
                throw new DataFormatUnknownException($"Data Format {formatID} not available.");
            }

            if (!_measurementDataDefinitions[formatID].Keys.Contains(formatVersion))
            {
                throw new DataFormatUnknownException($"Data Format {formatID} available. Data Format Version {formatVersion} not available.");
            }

            // Hands out the DeepClone result rather than the stored sample.
            return (ADMADataSample)_measurementDataDefinitions[formatID][formatVersion].DeepClone();
        }

        #endregion public members

        #region data load and interpret

        /// <summary>
        /// Internal definitions are contained in resources of the assembly.
        /// They are loaded when the MessageFormatCollection is created.
        /// </summary>
        private void loadInternalDefinitions()
        {
            // Selects every embedded resource whose name contains the XML resources namespace
            // path.
            foreach (var resourceName in Assembly.GetExecutingAssembly()
                .GetManifestResourceNames()
                .Where(resourceName => resourceName.Contains("DataInterpretation.ADMA.XMLResources")))
            {
                // The stream is opened outside the inner try, so a failure here is not skipped; it
                // reaches the constructor and becomes XMLDefinitionInvalidException.
                using (var stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName)))
                {
                    try
                    {
                        // Internal definitions never overwrite: a duplicate ID and version makes
                        // loadDefinition throw, and the error is swallowed, so the first resource
                        // loaded keeps its place.
                        loadDefinition(stream.ReadToEnd(), DefinitionSource.Internal);
                    }
                    catch { /* Ignore Invalid Definitions. */  }
                }
            }
        }

        /// <summary>
        /// External loaded definitions will be looked up in path.
        /// Might be conflicting with internal data samples. In case
        /// of conflicts internal definitions will be superseded.
        /// </summary>
        private void loadExternalDefinitions()
        {
            // The folder is relative to the application base directory; a missing or empty folder
            // leaves only the internal definitions.
            var assemblyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XMLDefinitions");
            DirectoryInfo dirInfo = new DirectoryInfo(assemblyPath);
            if (!dirInfo.Exists)
            {
                return;
            }

            var fileNames = dirInfo.GetFiles("*.xml");
            if (fileNames.Length == 0)
            {
                return;
            }

            // ReSharper disable once AccessToDisposedClosure
            foreach (var file in fileNames.Select(x => x.FullName))
            {
                try
                {
                    // External files overwrite any existing definition with the same ID and
                    // version, including one from an earlier external file.
                    loadDefinition(File.ReadAllText(file), DefinitionSource.External);
                }
                catch { /* most propbabely file is not readable or invalid. Ignore */ }
            }
        }

        private void loadDefinition(string xmlDefinition, DefinitionSource source)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlDefinition);

                // Expected layout is a MessageFormatDefinition root with FormatHeader and
                // MeasurementData children; any missing node throws.
                XmlNode measurementDefinition = doc.SelectSingleNode("MessageFormatDefinition")
                                                ?? throw new XMLDefinitionInvalidException();

                var FormatHeader = createMessageFormatIDfromXML(measurementDefinition.SelectSingleNode("FormatHeader")
                                          ?? throw new XMLDefinitionInvalidException());

                var MeasurementData = ChannelCollectionFactory.Instance.CreateChannelCollectionfromXML(measurementDefinition.SelectSingleNode("MeasurementData")
                                          ?? throw new XMLDefinitionInvalidException());

                // The sample is registered under its FormatVersionUsed; a false result means that
                // key is taken and overwriting was not allowed.
                if (!addMeasurementDataDefinition(new ADMADataSample(FormatHeader, MeasurementData), source == DefinitionSource.External))
                {
                    throw new XMLDefinitionInvalidException($"Measurement Data Definition FormatID: {FormatHeader.FormatID} Format Version {FormatHeader.FormatVersion} already exists.");
                }
            }
            catch (XMLDefinitionInvalidException) { throw; }
            catch { throw new XMLDefinitionInvalidException(); }
        }

        /// <summary>
        /// Adds dataSampleDefinitions based on Format ID and
        /// format version. If overWriteExistingDefinition
        /// is set appropriately an existing definition will be
        /// overwritten.
        /// </summary>
        /// <param name="dataSampleDefinition">Definition to be added. Must not be null.</param>
        /// <param name="overwriteExistingDefinition">if an existing definition should be overwritten.</param>
        private bool addMeasurementDataDefinition(ADMADataSample dataSampleDefinition, bool overwriteExistingDefinition)
        {
            // Three cases: a new format ID creates its inner dictionary, a new version is added,
            // and an existing version is replaced only when overwriting is requested.
            if (!_measurementDataDefinitions.ContainsKey(dataSampleDefinition.FormatID))
            {
                _measurementDataDefinitions.Add(dataSampleDefinition.FormatID,
                    new Dictionary<Version, ADMADataSample>() { { dataSampleDefinition.FormatVersionUsed, dataSampleDefinition } });
                return true;
            }

            if (!_measurementDataDefinitions[dataSampleDefinition.FormatID].ContainsKey(dataSampleDefinition.FormatVersionUsed))
            {
                _measurementDataDefinitions[dataSampleDefinition.FormatID].Add(dataSampleDefinition.FormatVersionUsed, dataSampleDefinition);
                return true;
            }

            if (overwriteExistingDefinition)
            {
                _measurementDataDefinitions[dataSampleDefinition.FormatID].Remove(dataSampleDefinition.FormatVersionUsed);
                _measurementDataDefinitions[dataSampleDefinition.FormatID].Add(dataSampleDefinition.FormatVersionUsed, dataSampleDefinition);
                return true;
            }

            return false;
        }

        private MessageFormatHeaderDefinition createMessageFormatIDfromXML(XmlNode headerDefinition)
        {
            MessageFormatHeaderDefinition retVal = null;
            try
            {
                // A missing child element yields a null node and a NullReferenceException, which
                // the catch below turns into XMLDefinitionInvalidException like any other parse
                // error.
                MessageTypeID selreBexID = (MessageTypeID)Enum.Parse(typeof(MessageTypeID), headerDefinition.SelectSingleNode("SelreBexID").InnerText);
                // FormatID is written in hexadecimal: the text 1A is converted to 26 and then
                // parsed from the numeric string 26 into the enum.
                FormatID formatID = (FormatID)Enum.Parse(typeof(FormatID), Convert.ToInt32(headerDefinition.SelectSingleNode("FormatID").InnerText, 16).ToString());
                Version formatVersion = new Version(headerDefinition.SelectSingleNode("FormatVersion").InnerText).FillWithZeros();
                string formatName = headerDefinition.SelectSingleNode("FormatName").InnerText;
                // Header and data sizes are read as decimal unsigned values.
                uint headerSize = Convert.ToUInt32(headerDefinition.SelectSingleNode("HeaderSize").InnerText);
                uint dataSize = Convert.ToUInt32(headerDefinition.SelectSingleNode("DataSize").InnerText);
                retVal = new MessageFormatHeaderDefinition() { SelreBexID = selreBexID, FormatID = formatID, FormatVersion = formatVersion, FormatName = formatName, HeaderSizeInByte = headerSize, DataSizeInByte = dataSize };
            }
            catch (Exception)
            {
                throw new XMLDefinitionInvalidException("Header definition is invalid");
            }
            return retVal;
        }
        #endregion data load and interpret
    }
}
