using System;
using System.IO;
using System.Xml;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml
{
    /// <summary>
    /// Reads and writes a collection of configuration sets as XML.
    /// </summary>
    public class ConfigurationSetsFormatter : IConfigurationSetsFormatter
    {
        #region Data Members

        RegistryKey m_configSetsRegistryKey = null;

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configSetsRegistryKey">Registry Config Sets Key which contains all possible Configuration Set Factories the caller wants to support</param>
        public ConfigurationSetsFormatter(RegistryKey configSetsRegistryKey)
        {
            if (null == configSetsRegistryKey)
            {
                string msg = StringResourceManager.LocalizedString.GetString("InvalidKeyPassedToCtor");
                throw new ArgumentException(msg, "configSetsRegistryKey");
            }

            m_configSetsRegistryKey = configSetsRegistryKey;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configSetsRegistryKey">Parent where "Config Sets" registry key is found</param>
        public ConfigurationSetsFormatter(string configSetsRegistryKey)
        {
            if (null == configSetsRegistryKey || string.Empty == configSetsRegistryKey)
            {
                string msg = StringResourceManager.LocalizedString.GetString("InvalidKeyPassedToCtor");
                throw new ArgumentException(msg, "configSetsRegistryKey");
            }

            // Registry.OpenSubKey returns null when the key does not exist, so this instance can
            // hold a null factory key; every later Deserialize of a set then fails inside the
            // single-set formatter.
            m_configSetsRegistryKey = Registry.LocalMachine.OpenSubKey(configSetsRegistryKey);
        }

        #endregion

        #region IFormatter implementations

        /// <summary>
        /// Defines object that controls binding of serialized objects.
        /// </summary>
        SerializationBinder IFormatter.Binder
        {
            get{throw new NotSupportedException();}
            set{}
        }

        /// <summary>
        /// The context for serialization. 
        /// </summary>
        StreamingContext IFormatter.Context
        {
            get{throw new NotSupportedException();}
            set{}
        }

        /// <summary>
        /// The surrogate selector with which this formatter begins serialization.
        /// </summary>
        ISurrogateSelector IFormatter.SurrogateSelector
        {
            get{throw new NotSupportedException();}
            set{}
        }

        /// <summary>
        /// Writes an IConfigurationSets to this Formatter's Stream.
        /// </summary>
        /// <param name="serializationStream">The output stream.</param>
        /// <param name="obj">The configuration set to persist</param>
        void IFormatter.Serialize(System.IO.Stream serializationStream, Object obj)
        {
            // Any object that is not an IConfigurationSets fails this cast with
            // InvalidCastException.
            Serialize(serializationStream, (IConfigurationSets)obj);
        }

        /// <summary>
        /// Writes an IConfigurationSets to this Formatter's Stream.
        /// </summary>
        /// <param name="serializationStream">The output stream.</param>
        /// <param name="configurationSets">The configuration sets to persist</param>
        public void Serialize(System.IO.Stream serializationStream, IConfigurationSets configurationSets)
        {
            if (null == serializationStream)
            {
                throw new ArgumentNullException("serializationStream");
            }
            if (null == configurationSets)
            {
                throw new ArgumentNullException("configurationSets");
            }

            StreamWriter sw = new StreamWriter(serializationStream);
            sw.AutoFlush = true;
            XmlTextWriter xtw = new XmlTextWriter(sw);
            SerializeConfigurationSets(xtw, configurationSets);
        }    

        /// <summary>
        /// Reading an IConfigurationSets from a Stream is not supported.
        /// </summary>
        /// <param name="serializationStream">The input Stream.</param>
        /// <returns>Never returns.</returns>
        Object IFormatter.Deserialize(System.IO.Stream serializationStream)
        {
            //This really isn't useful - use the ConfigurationSetFormatter to deserialize individual config sets.
            throw new NotSupportedException();
        }
 
        /// <summary>
        /// Reads an IConfigurationSets from an XmlDocument which holds what this ConfigurationSetsFormatter wrote.
        /// </summary>
        /// <param name="doc">The XmlDocument to deserialize - which represents an XML representation of the .GISConnector file
        /// that might be created through the GIS Connector's GUI user interface "Save As" command.
        /// </param>
        /// <param name="intendedPurposeForConnections">Can pass in "Publishing" or "Connection" depedning on what the intended use for 
        /// this result is.  This is important, as data publishing ignores some things in the .GISConnector file while the GIS Connection
        /// requires other information to be present, which might not be otherwise present for Configuration Sets which except for this missing
        /// information could just as well be used for publishing.
        /// </param>
        /// <returns>IConfigurationSets object; empty if the document holds no ConfigurationSets element.</returns>
        public IConfigurationSets Deserialize(XmlDocument doc, ConfigSetPurposeEnum intendedPurposeForConnections)
        {
            IConfigurationSets resultCfgSets = null;

            ConfigurationSetFormatter cfgSetFormatter = new ConfigurationSetFormatter(m_configSetsRegistryKey);

            // GISConnections is optional; the user names it holds are only consulted for the
            // Connection purpose.
            XmlElement connectionsElem = (XmlElement)doc.DocumentElement.SelectSingleNode("child::GISConnections");

            // ConfigurationSets is the mandatory "root" element for IConfigurationSets serialization.
            // Any direct-child of those root elements is a ProjectSettings or WorkspaceSettings, and 
            // thus can be directly fed to the ConfigurationSetFormatter's deserialize() method.
            XmlElement configSetsElem = (XmlElement)doc.DocumentElement.SelectSingleNode("child::ConfigurationSets");

            if (null != configSetsElem)
            {
                XmlNodeList cfgSetNodes = configSetsElem.SelectNodes("child::ConfigurationSet");

                resultCfgSets = new ConfigurationSets(cfgSetNodes.Count);

                // for each ConfigurationSet element 
                foreach (XmlElement cfgSetElement in cfgSetNodes)
                {
                    // Look up the "Geodatabase" node with this configuration set's name
                    // and read the "user" value from it.
                    XmlElement currentGeodatabaseElement = null;
                    string geodatabaseUsername = string.Empty;
                    if (null != connectionsElem && ConfigSetPurposeEnum.DataHandling == intendedPurposeForConnections)
                    {
                        // Sets are matched to Geodatabase entries by name alone. With duplicate
                        // names, the first Geodatabase whose configurationSetName matches wins.
                        string cfgSetName = cfgSetElement.GetAttribute("name");
                        foreach (XmlNode geodatabaseNode in connectionsElem.SelectNodes("child::Geodatabase"))
                        {
                            XmlElement geodatabaseElement = geodatabaseNode as XmlElement;
                            if (null != geodatabaseElement && geodatabaseElement.GetAttribute("configurationSetName") == cfgSetName)
                            {
                                currentGeodatabaseElement = geodatabaseElement;
                                break;
                            }
                        }
                        if (null != currentGeodatabaseElement)
                        {
                            geodatabaseUsername = GetGeodatabaseUserName(currentGeodatabaseElement);
                        }
                    }
                
                    try
                    {
                        IConfigurationSet cfgSet = cfgSetFormatter.Deserialize(cfgSetElement);

                        // An empty or missing user element leaves the user name the set already
                        // had.
                        if (ConfigSetPurposeEnum.DataHandling == intendedPurposeForConnections && null != geodatabaseUsername && string.Empty != geodatabaseUsername)
                        {
                            cfgSet.UserName = geodatabaseUsername;
                        }

                        resultCfgSets.Add(cfgSet);
                    }
                    catch
                    {
                        //Eat this exception ... OK, because it lets us deserialize a mixed-purpose intent .GISConnector file.
                    }
                }
            }

            // If resulting configuration sets wasn't created, we return an empty (but non-null) IConfigurationSets.
            if (resultCfgSets == null)
            {
                // A document without ConfigurationSets returns an empty collection whose
                // IntendedPurposeForConnections is never set.
                return new ConfigurationSets(0);
            }

            resultCfgSets.IntendedPurposeForConnections = intendedPurposeForConnections;

            return resultCfgSets;
        }

        /// <summary>
        /// Walks Geodatabase/connectionInfo/user and returns an empty string when any step is
        /// missing, so callers never receive null.
        /// </summary>
        private static string GetGeodatabaseUserName(XmlElement geoDatabaseElem)
        {
            if (null != geoDatabaseElem)
            {
                XmlElement connectionInfoElem = (XmlElement)geoDatabaseElem.SelectSingleNode("child::connectionInfo");
                if (null != connectionInfoElem)
                {
                    XmlElement userElem = (XmlElement)connectionInfoElem.SelectSingleNode("child::user");
                    if (null != userElem)
                    {
                        return userElem.InnerText;
                    }
                }
            }

            return string.Empty;
        }

        #endregion

        #region Protected Virtual

        /// <summary>
        /// Allow derived classes to override this method to customize and persist the IConfigurationSets
        /// by using an XmlTextWriter instead of a "stream writer".
        /// </summary>
        /// <param name="xtw"></param>
        /// <param name="cfgSets"></param>
        protected virtual void SerializeConfigurationSets(XmlTextWriter xtw, IConfigurationSets cfgSets)
        {
            ConfigurationSetFormatter cfgSetFormatter = new ConfigurationSetFormatter(m_configSetsRegistryKey);

            xtw.WriteStartElement("ConfigurationSets");
            // The loop casts each item to the concrete ConfigurationSet, so any other
            // IConfigurationSet implementation in the collection throws InvalidCastException.
            foreach (ConfigurationSet cfgSet in cfgSets)
            {
                cfgSetFormatter.Serialize(xtw, cfgSet);
            }
            xtw.WriteEndElement();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a clone of the specified IConfigurationSets instance, by taking
        /// advantage of the existing serialization support this object type already has.
        /// </summary>
        /// <param name="sourceCfgSets">The source instance which is to be cloned.</param>
        /// <returns></returns>
        public IConfigurationSets Clone(IConfigurationSets sourceCfgSets)
        {
            IConfigurationSets clonedCfgSets = null;

            try
            {
                // Create a MemoryStream
                //
                MemoryStream msOut = new MemoryStream();

                // Serialize the IConfigurationSets to the MemoryStream
                //
                this.Serialize(msOut, sourceCfgSets);

                // 
                // Stream position is now at the end of the stream - because everything was just written there
                // We use this as an opportunity to craft the "GISConnectorConfiguration" wrapper node around
                // the resulting (MemoryStream encapsulated string) result serialized XML.
                //
                msOut.Seek(0, SeekOrigin.Begin);
                // Reads back with a StreamReader to match the UTF-8 default of the StreamWriter
                // used for writing, so the byte-order mark is consumed rather than left in the
                // payload.
                StreamReader sr = new StreamReader(msOut);

                // Read to the end of the "out" MemoryStream which allows us to re-construct the payload
                // in a context which can be wrapped by a manufactured/created "<GISConnectorConfiguration>" element.
                //
                string payload = sr.ReadToEnd();

                XmlDocument doc = new XmlDocument();

                // The serialized output can carry an XML declaration from nowhere, since only
                // elements are written, so plain wrapping yields a well-formed document whose root
                // matches what Deserialize expects.
                string documentString = @"<GISConnectorConfiguration>";
                documentString += payload;
                documentString += @"</GISConnectorConfiguration>";

                doc.LoadXml(documentString);

                // Deserialize the parenthesized "payload" ... generating a *copy* of the IConfigurationSets

                // That turns around and calls the ConfigurationSetFormatter to deserialize them
                //
                clonedCfgSets = this.Deserialize(doc, sourceCfgSets.IntendedPurposeForConnections);
            }
            catch
            {
                // probably "handled" by the caller "implicitly" by not getting an instance in return
            }

            return clonedCfgSets;
        }

        #endregion
    }
}
