// Stand-in for the maker's EC library (Bentley.ECObjects): the instance reading from an instance's XML
// string (an element named by its class, one child element per property) against a given schema,
// the relationship instance kind, the deserialization filter and the instance XML writer that 041 calls.
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    /// <summary>An instance that relates two others.</summary>
    public interface IECRelationshipInstance : IECInstance
    {
    }
}

namespace Bentley.ECObjects.XML
{
    /// <summary>Decides which schemas, classes and properties a reader takes.</summary>
    public interface IECDeserializationFilter
    {
        bool AcceptableSchema(IECSchema schema);
        bool AcceptableClass(IECSchema schema, string className);
        bool AcceptableProperty(IECNamedValueContainer container, string propertyName);
    }

    /// <summary>Writes instances as XML (only made by its callers).</summary>
    public class ECInstanceXmlWriter
    {
    }

    /// <summary>Reads one instance of a class of the schema from its XML.</summary>
    public class ECInstanceXmlStringReader
    {
        private readonly IECSchema m_schema;
        private readonly string m_xml;

        public ECInstanceXmlStringReader(IECSchema schema, string xml)
        {
            m_schema = schema;
            m_xml = xml;
        }

        /// <summary>The instance, or an exception when the XML names a class the schema lacks.</summary>
        public IECInstance Deserialize()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(m_xml);
            XmlElement root = document.DocumentElement;
            IECClass ecClass = m_schema.GetClass(root.LocalName);
            if (ecClass == null)
                throw new System.ArgumentException("The schema " + m_schema.Name + " has no class " + root.LocalName + ".");
            StandaloneECInstance instance = new StandaloneECInstance(ecClass);
            string instanceId = root.GetAttribute("instanceID");
            if (instanceId.Length > 0)
                instance.InstanceId = instanceId;
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement property = node as XmlElement;
                if (property != null)
                    instance.SetAsString(property.LocalName, property.InnerText);
            }
            return instance;
        }
    }
}
