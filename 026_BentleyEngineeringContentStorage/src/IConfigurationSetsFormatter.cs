using System.IO;
using System.Xml;
using System.Runtime.Serialization;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml
{
    /// <summary>
    /// Formatter that reads and writes a collection of configuration sets.
    /// </summary>
    public interface IConfigurationSetsFormatter : IFormatter
    {
        /// <summary>
        /// Writes a ConfigurationSets element that holds one ConfigurationSet element per set.
        /// Deserialize expects that element to sit directly under the document root, which Clone
        /// provides by wrapping it.
        /// </summary>
        void Serialize(System.IO.Stream serializationStream, IConfigurationSets configurationSets);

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
        IConfigurationSets Deserialize(System.Xml.XmlDocument doc, ConfigSetPurposeEnum intendedPurposeForConnections);

        /// <summary>
        /// Create a clone of the specified IConfigurationSets instance, by taking
        /// advantage of the existing serialization support this object type already has.
        /// </summary>
        /// <param name="sourceCfgSets">The source instance which is to be cloned.</param>
        /// <returns></returns>
        IConfigurationSets Clone(IConfigurationSets sourceCfgSets);
    }
}
