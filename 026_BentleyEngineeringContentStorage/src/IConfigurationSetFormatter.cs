using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml
{
    /// <summary>
    /// Formatter that reads and writes a single IConfigurationSet.
    /// </summary>
    public interface IConfigurationSetFormatter : IFormatter
    {
        /// <summary>
        /// Writes an IConfigurationSet to this Formatter's Stream.
        /// </summary>
        /// <param name="serializationStream">The output stream.</param>
        /// <param name="configurationSet">The configuration set to persist</param>
        void Serialize(System.IO.Stream serializationStream, IConfigurationSet configurationSet);

        /// <summary>
        /// One way to serialize which doesn't require a Stream.
        /// </summary>
        /// <param name="xmlTextWriter">The target output XmlTextWriter.</param>
        /// <param name="configurationSet">The configuration set to persist</param>
        void Serialize(System.Xml.XmlTextWriter xmlTextWriter, IConfigurationSet configurationSet);

        /// <summary>
        /// Reads an IConfigurationSet from the Stream which was previously written to by this ConfigurationSetFormatter.
        /// </summary>
        /// <param name="serializationStream">The input Stream.</param>
        /// <returns>IConfigurationSet instance, of the type named in the serialized 'type' attribute</returns>
        IConfigurationSet Deserialize(System.IO.Stream serializationStream);

        /// <summary>
        /// Another way to deserialize which doesn't require a Stream.
        /// </summary>
        /// <param name="configSetElement">The XmlElement which contains the XmlNode for the ConfigurationSet.</param>
        /// <returns></returns>
        IConfigurationSet Deserialize(System.Xml.XmlElement configSetElement);
    }
}
