using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Runtime.Serialization;
using Microsoft.Win32;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml
{
    /// <summary>
    /// Reads and writes a single IConfigurationSet as XML.
    /// </summary>
    public class ConfigurationSetFormatter : IConfigurationSetFormatter
    {
        #region Data Members

        RegistryKey m_configSetsRegistryKey = null;
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configSetsRegistryKey">Registry Config Sets Key which contains all possible Configuration Set Factories the caller wants to support</param>
        public ConfigurationSetFormatter(RegistryKey configSetsRegistryKey)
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
        public ConfigurationSetFormatter(string configSetsRegistryKey)
        {
            if (null == configSetsRegistryKey || string.Empty == configSetsRegistryKey)
            {
                string msg = StringResourceManager.LocalizedString.GetString("InvalidKeyPassedToCtor");
                throw new ArgumentException(msg, "configSetsRegistryKey");
            }

            // Registry.OpenSubKey returns null when the named key does not exist under
            // HKEY_LOCAL_MACHINE, so this constructor can leave the factory key null even though
            // the other constructor rejects null.
            m_configSetsRegistryKey = Registry.LocalMachine.OpenSubKey(configSetsRegistryKey);
        }

        #endregion

        #region IFormatter implementations

        /// <summary>
        /// Defines object that controls binding of serialized objects.
        /// </summary>
        SerializationBinder IFormatter.Binder
        {
            // The getter throws but the setter silently ignores the value, so callers that only
            // assign a binder keep working while the value has no effect.
            get {throw new NotSupportedException();}
            set{}
        }

        /// <summary>
        /// The StreamingContext  for serialization. 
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
        /// Writes an IConfigurationSet to this Formatter's Stream.
        /// </summary>
        /// <param name="serializationStream">The output stream.</param>
        /// <param name="obj">The configuration set to persist</param>
        void IFormatter.Serialize(System.IO.Stream serializationStream, Object obj)
        {
            // The cast throws InvalidCastException for any object that is not an
            // IConfigurationSet, before any argument check runs.
            Serialize(serializationStream, (IConfigurationSet)obj);
        }

        /// <summary>
        /// Writes an IConfigurationSet to this Formatter's Stream.
        /// </summary>
        /// <param name="serializationStream">The output stream.</param>
        /// <param name="configurationSet">The configuration set to persist</param>
        public void Serialize(System.IO.Stream serializationStream, IConfigurationSet configurationSet)
        {
            if (null == serializationStream)
            {
                throw new ArgumentNullException("serializationStream");
            }
            if (null == configurationSet)
            {
                throw new ArgumentNullException("configurationSet");
            }

            // The writers are never disposed or closed, so the caller's stream stays open and
            // owned by the caller; AutoFlush pushes each write through to the stream.
            StreamWriter sw = new StreamWriter(serializationStream);
            sw.AutoFlush = true;
            XmlTextWriter xtw = new XmlTextWriter(sw);
            Serialize(xtw, configurationSet);
        }

        /// <summary>
        /// Another way to serialize which doesn't require a Stream.
        /// </summary>
        /// <param name="xmlTextWriter">The target output XmlTextWriter.</param>
        /// <param name="configurationSet">The configuration set to persist</param>
        public void Serialize(XmlTextWriter xmlTextWriter, IConfigurationSet configurationSet)
        {
            if (null == xmlTextWriter)
            {
                throw new ArgumentNullException("xmlTextWriter");
            }
            if (null == configurationSet)
            {
                throw new ArgumentNullException("configurationSet");
            }
            SerializeConfigurationSet(xmlTextWriter, configurationSet);
        }

        /// <summary>
        /// Reads an IConfigurationSet from the Stream which was previously written to by this ConfigurationSetFormatter.
        /// </summary>
        /// <param name="serializationStream">The input Stream.</param>
        /// <returns>IConfigurationSet instance, of the type named in the serialized 'type' attribute</returns>
        Object IFormatter.Deserialize(System.IO.Stream serializationStream)
        {
            return Deserialize(serializationStream);
        }

        /// <summary>
        /// Reads an IConfigurationSet from the Stream which was previously written to by this ConfigurationSetFormatter.
        /// </summary>
        /// <param name="serializationStream">The input Stream.</param>
        /// <returns>IConfigurationSet instance, of the type named in the serialized 'type' attribute</returns>
        public IConfigurationSet Deserialize(System.IO.Stream serializationStream)
        {
            if (null == serializationStream)
            {
                throw new ArgumentNullException("serializationStream");
            }

            StreamReader sr = new StreamReader(serializationStream);
            return (DeserializeConfigurationSet(sr));
        }

        /// <summary>
        /// Another way to deserialize which doesn't require a Stream.
        /// </summary>
        /// <param name="configSetElement">The XmlElement which contains the XmlNode for the ConfigurationSet.</param>
        /// <returns></returns>
        public IConfigurationSet Deserialize(XmlElement configSetElement)
        {
            IConfigurationSet currCfgSet = null;

            try
            {
                // Get the type of Configuration Set we are deserializing
                string configSetType;
                try
                {
                    XmlAttribute id = configSetElement.Attributes["type"];
                    configSetType = id.Value;
                    if (null == configSetType || string.Empty == configSetType)
                    {
                        // The exception thrown here is caught by the bare catch below and replaced
                        // by the localized NoCfgSetTypeFound message, as is the
                        // NullReferenceException raised when the attribute is missing.
                        throw new ArgumentNullException("type");
                    }
                }
                catch // Project node element didn't contain a value 'type' attribute.
                {
                    string NoCfgSetTypeFound = StringResourceManager.LocalizedString.GetString("NoCfgSetTypeFound");
                    throw new ApplicationException(NoCfgSetTypeFound);
                }

                // Find the factory registry key for this type and create an instance from it.
                RegistryKey currentSettingKey = null;

                try
                {
                    // A missing factory subkey yields null here; that null is passed straight to
                    // the factory call, and any exception from it is reported as
                    // CfgSetClassNotFound.
                    currentSettingKey = m_configSetsRegistryKey.OpenSubKey(configSetType);
                    // The 'as' cast returns null when the factory builds an object that is not an
                    // IConfigurationSet; the Name assignment below then throws and is reported as
                    // a stream deserialization failure.
                    currCfgSet = FactorySupport.CreateObjectFromRegistryData(currentSettingKey) as IConfigurationSet;
                }
                catch (Exception e)
                {
                    string msg = StringResourceManager.LocalizedString.GetString("CfgSetClassNotFound");
                    // Falls back to the bare type name for the message when the subkey could not
                    // be opened.
                    string keyName = (null != currentSettingKey) ? currentSettingKey.ToString() : configSetType;
                    string exceptionMessage = string.Format(msg, keyName, e.Message);
                    throw new ApplicationException(exceptionMessage);
                }

                try
                {
                    //Deserialize the ConfigurationSet
                    XmlAttribute nAttr = configSetElement.Attributes["name"];
                    // The name, description and both schema path attributes are mandatory; a
                    // missing one throws NullReferenceException, which surfaces as
                    // CannotDeserializeStream.
                    currCfgSet.Name = nAttr.Value;

                    XmlAttribute dAttr = configSetElement.Attributes["description"];
                    currCfgSet.Description = dAttr.Value;

                    XmlAttribute keyAttr = configSetElement.Attributes["key"];
                    // Key is the only optional attribute; when it is absent or empty a fresh GUID
                    // in the hyphenated "D" format is assigned, so the key changes on every load.
                    if (null != keyAttr && keyAttr.Value != string.Empty)
                    {
                        currCfgSet.Key = keyAttr.Value;
                    }
                    else // Key was missing, probably from an "old" version of our registry -- so create a new one here
                    {
                        currCfgSet.Key = Guid.NewGuid().ToString("D");
                    }

                    XmlAttribute mECSchemaPathAttr = configSetElement.Attributes["masterECSchemaPath"];
                    currCfgSet.MasterECSchemaPath = mECSchemaPathAttr.Value;

                    XmlAttribute mGGSchemaPathAttr = configSetElement.Attributes["masterGGSchemaPath"];
                    currCfgSet.MasterGGSchemaPath = mGGSchemaPathAttr.Value;

                    XmlElement connParamsElem = (XmlElement)configSetElement.SelectSingleNode("child::ConnectionParameters");
                    // Every attribute of ConnectionParameters becomes one parameter, named after
                    // the attribute. A missing ConnectionParameters element throws, and so does a
                    // name the collection already holds, if its Add rejects duplicates.
                    IEnumerator connectionEnum = connParamsElem.Attributes.GetEnumerator();
                    while (connectionEnum.MoveNext())
                    {
                        XmlAttribute attr = (XmlAttribute)connectionEnum.Current;
                        currCfgSet.ConnectionParameters.Add(attr.Name, attr.Value);
                    }

                    XmlElement sessionNamesElem = (XmlElement)configSetElement.SelectSingleNode("child::WorkspaceNames");
                    // The WorkspaceNames element must exist, because a missing one makes this call
                    // throw; an empty one adds no names.
                    XmlNodeList wsNames = sessionNamesElem.SelectNodes("child::WorkspaceName");
                    if (wsNames != null && wsNames.Count > 0)
                    {
                        foreach (XmlNode node in wsNames)
                        {
                            XmlElement element = node as XmlElement;

                            if (null != element)
                            {
                                currCfgSet.WorkspaceNames.Add(element.InnerText);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    string msg = StringResourceManager.LocalizedString.GetString("CannotDeserializeStream");
                    string exceptionMessage = string.Format(msg, e.Message);
                    throw new ApplicationException(exceptionMessage);
                }
            }
            catch (Exception e)
            {
                // Every failure is wrapped again here, so callers see one ApplicationException
                // whose message nests the inner localized message.
                string msg = StringResourceManager.LocalizedString.GetString("CfgSetDeserializationFailed");
                string exceptionMessage = string.Format(msg, e.Message);
                throw new ApplicationException(exceptionMessage);
            }

            return currCfgSet;
        }

        #endregion

        #region Protected Virtual


        /// <summary>
        /// Writes the set as a whole ConfigurationSet element built in a separate XmlDocument. The
        /// deserializer reads back the same element and attribute names, so renaming any of them
        /// breaks round-tripping.
        /// </summary>
        protected virtual void SerializeConfigurationSet(XmlTextWriter xtw, IConfigurationSet cfgSet)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Both child elements are created empty up front, so the reader always finds them even
            // when there are no parameters or workspace names.
            xmlDoc.LoadXml("<ConfigurationSet><ConnectionParameters/><WorkspaceNames/></ConfigurationSet>");

            XmlElement root = xmlDoc.DocumentElement;

            XmlAttribute nameAttr = xmlDoc.CreateAttribute("name");
            nameAttr.Value = cfgSet.Name;
            root.Attributes.Append(nameAttr);

            XmlAttribute tAttr = xmlDoc.CreateAttribute("type");
            tAttr.Value = cfgSet.ConfigurationSetType;
            root.Attributes.Append(tAttr);

            XmlAttribute kAttr = xmlDoc.CreateAttribute("key");
            kAttr.Value = cfgSet.Key;
            root.Attributes.Append(kAttr);

            XmlAttribute dAttr = xmlDoc.CreateAttribute("description");
            dAttr.Value = cfgSet.Description;
            root.Attributes.Append(dAttr);

            XmlAttribute mECAttr = xmlDoc.CreateAttribute("masterECSchemaPath");
            mECAttr.Value = cfgSet.MasterECSchemaPath;
            root.Attributes.Append(mECAttr);

            XmlAttribute mGGAttr = xmlDoc.CreateAttribute("masterGGSchemaPath");
            mGGAttr.Value = cfgSet.MasterGGSchemaPath;
            root.Attributes.Append(mGGAttr);

            // Add attributes to ConnectionParameters Node
            XmlElement connParamsElem = (XmlElement)root.SelectSingleNode("child::ConnectionParameters");
            foreach (DictionaryEntry entry in cfgSet.ConnectionParameters)
            {
                string key = entry.Key as string;
                string val = entry.Value as string;

                // Each parameter key becomes an attribute name, so keys must be valid XML names
                // and non-null strings; CreateAttribute throws otherwise. A non-string value is
                // written as null through the 'as' cast.
                XmlAttribute attr = xmlDoc.CreateAttribute(key);
                attr.Value = val;
                connParamsElem.Attributes.Append(attr);
            }

            XmlElement sessionNamesElem = (XmlElement)root.SelectSingleNode("child::WorkspaceNames");
            foreach (string name in cfgSet.WorkspaceNames)
            {
                XmlElement sesh = xmlDoc.CreateElement("WorkspaceName");
                sesh.InnerText = name;
                sessionNamesElem.AppendChild(sesh);
            }

            // Only the element is written, with no end-of-document call, so several sets can be
            // written in a row inside an enclosing element on the same writer.
            xmlDoc.WriteTo(xtw);
        }

        /// <summary>
        /// Allows derived classes to customize deserialization from a StreamReader.
        /// </summary>
        /// <param name="sr">The input reader.</param>
        /// <returns>ConfigurationSet instance, of the type named in the serialized 'type' attribute</returns>
        protected virtual IConfigurationSet DeserializeConfigurationSet(StreamReader sr)
        {
            XmlDocument xmlDoc;
            XmlElement configSetElement;

            try
            {
                string stringContent = sr.ReadToEnd();
                xmlDoc = new XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities named in
                // the input.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(stringContent);

                configSetElement = xmlDoc.DocumentElement;
            }
            catch (Exception e)
            {
                string msg = StringResourceManager.LocalizedString.GetString("CannotDeserializeStream");
                string exceptionMessage = string.Format(msg, e.Message);
                throw new ApplicationException(exceptionMessage);
            }

            // Parsing errors above are reported as CannotDeserializeStream; content errors come
            // from the element-level Deserialize.
            return Deserialize(configSetElement);
        }


        #endregion

    }
}
